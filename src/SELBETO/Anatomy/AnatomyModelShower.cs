/*
 * Loads an anatomy model bundle, builds one AnatomyModelView per mesh collider, and turns pointer
 * clicks into selection, highlight and camera-focus updates on a shared anatomyOperation and
 * AnatomyViewModel. The constructor subscribes handlers to RayCast, the operation's
 * HideOhterEvent, a messenger focus message and view-model events. Freeze and UnFreeze detach and
 * reattach the raycast and operation handlers, and Unload removes them before clearing and
 * disposing the operation. LoadAsynAllAssets first reads a ModelAssetsInfo from "key.data", then
 * loads and instantiates each listed model under a persistent Root, registering every mesh
 * collider by its GameObject name so later selection lookups can find it.
 */
using System.Collections;
using SELBETO.AppData;
using UnityEngine;
using Loxodon.Framework.Asynchronous;
using Loxodon.Framework.Messaging;
using Loxodon.Framework.Agents;
using System.Linq;


namespace SELBETO.Anatomy
{
	public class AnatomyModelShower : AnatomyModelShowerBase
	{
		protected RayCast rayCast;
		protected AnatomyViewModel AnatomyViewModel;
		
		public AnatomyModelShower():base()
		{
			AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
			rayCast = SimpleContext.Get<RayCast>();
			// Both a selection handler and a highlight-state handler listen to the same click, so
			// one click updates selection and the clicked-object state; the ClickedObject overload
			// bound here is the one matching the event's delegate type.
			rayCast.ClickEvent += ClickObject;
			rayCast.ClickEvent += ClickedObject;
			rayCast.ClickDownEvent += ClickDown;
			rayCast.ClickUpEvent += ClickUp;
			anatomyOperation.HideOhterEvent += Forcus;
			messager.AddListener(AnatomyMessageType.OnForcus.ToString(), Forcus);
			AnatomyViewModel.SelectModelEvent += ClickObject;
			AnatomyViewModel.ClickedBtnState += ClickedObject;

		}

		/// <summary>
		/// Moves the camera to the currently clicked view's transform, or back to the whole Root
		/// when nothing is clicked.
		/// </summary>
		protected virtual void Forcus()
		{
			if(anatomyOperation.CurrentClickView!=null)
				cameraController.MoveToTarget(anatomyOperation.CurrentClickView.Trans.gameObject);
			else
				cameraController.MoveToTarget(Root);
		}

		public override IEnumerator LoadAsynAllAssets(string _bundleId)
        {
			string bundlePath = BundleInfo.BundlePath;
			ModelAssetsInfo modelAssetsInfo = null;
			yield return resLoad.LoadAssetAsyn(bundlePath + "/key.data", progress => { },
				(o) => { modelAssetsInfo = (ModelAssetsInfo)o; });
			Debug.Log("配置信息" + bundlePath + "/key.data" + modelAssetsInfo);
			// A failed or empty config load leaves modelAssetsInfo null, so nothing is built and
			// no camera data is set.
			if (modelAssetsInfo != null)
			{
				initCameraData = new CameraBasicData()
				{
					InitAngle = modelAssetsInfo.InitAngle,
					InitDis = modelAssetsInfo.InitDis,
					Position = modelAssetsInfo.Position
				};
				// Narrower screens push the camera farther out: if AnatomyInitDis were 2, aspect
				// 2.0 adds 1.0 while aspect 0.5 adds 4.0.
				initCameraData.InitDis += Parameter.AnatomyInitDis / cameraController.CurrentCamera.aspect;
				AnatomyViewModel.CurrentCameraBasicData.Value = initCameraData;
				Debug.Log(bundlePath + "/key.data");
				Root =  new GameObject("Root");
				// Root survives scene loads, so the models stay alive until this shower unloads
				// them.
				GameObject.DontDestroyOnLoad(Root);
				var time1 = Time.realtimeSinceStartup;
				for (int i = 0; i < modelAssetsInfo.ModelAssets.Count; i++)
				{
					GameObject _obj = null;
					// The key is "/key" joined directly to the Id with no separator, e.g. Id 7
					// gives bundlePath + "/key7"; a null result skips that model.
					yield return resLoad.LoadAssetAsyn(bundlePath + "/key"+modelAssetsInfo.ModelAssets[i].Id,p => { },  (o) => { _obj = (GameObject)o; });
					if (_obj != null)
					{
						var _shaderModel = GameObject.Instantiate(_obj);
						// Only children with a MeshCollider become selectable views; each view is
						// keyed by its GameObject name, which Select and GetView later use.
						Collider[] _fcs = _shaderModel.GetComponentsInChildren<MeshCollider>();
						for (int j = 0; j < _fcs.Length; j++)
						{
							AnatomyModelView _view = new AnatomyModelView(anatomyOperation, _fcs[j].transform);
							var light = _fcs[j].gameObject.GetComponent<AnatomyModelLight>();
							if(light!= null)
								_view.AddOtherLight(light);
							anatomyOperation.AddView(_fcs[j].gameObject.name, _view);
							// Each collider object gets a controller bound to the same operation.
							_fcs[j].gameObject.AddComponent<AnatomyModelController>().AnatomyOperation = anatomyOperation;
						}
						_shaderModel.transform.parent = Root.transform;
					}
				}
				var time2 = Time.realtimeSinceStartup;
				// In EasyAR mode the camera is left alone.
				if (!AnatomyViewModel.OpenEasyAR.Value)
					ResetCamera();
				Debug.Log("创建对象用时:" + (time2 - time1));
				// The view list is published only when at least one view was registered, so an
				// empty bundle leaves the previous value untouched.
				if (anatomyOperation.allModelViews.Count > 0)
				{
					AnatomyViewModel.CurrentAnatomyModelViews.Value = anatomyOperation.allModelViews.ToList();
					AnatomyViewModel.EnableAnim.Value = true;
				}
			}
		}
		/// <summary>
		/// 卸载资源
		/// </summary>
		public override void Unload()
		{
			base.Unload();
			rayCast.ClickEvent -= ClickObject;
			rayCast.ClickEvent -= ClickedObject;
			rayCast.ClickDownEvent -= ClickDown;
			rayCast.ClickUpEvent -= ClickUp;
			if (anatomyOperation != null)
			{
				anatomyOperation.Clear();
				anatomyOperation.HideOhterEvent -= Forcus;
                anatomyOperation.Dispose();
			}
			
			if (messager != null)
			{
				messager.RemoveListener(AnatomyMessageType.OnForcus.ToString(), Forcus);
			}
			// Clearing happens after the operation is cleared, so the list that was published
			// during loading is emptied too.
			AnatomyViewModel.CurrentAnatomyModelViews.Value.Clear();
			AnatomyViewModel.SelectModelEvent -= ClickObject;
			AnatomyViewModel.ClickedBtnState -= ClickedObject;
		}

		public  override void UnloadRoot()
        {
			// Unlike Unload, this keeps the raycast and view-model subscriptions and clears only
			// the operation.
			base.UnloadRoot();
			if (anatomyOperation != null)
				{
					anatomyOperation.Clear();
				anatomyOperation.HideOhterEvent -= Forcus;
				anatomyOperation.Dispose();
			}
				
		}

		public override void Freeze()
		{
			base.Freeze();
			
			// Freezing stops click input while keeping the loaded views in memory.
			anatomyOperation.RemoveListener();
			rayCast.ClickEvent -= ClickedObject;
			rayCast.ClickEvent -= ClickObject;
			rayCast.ClickDownEvent -= ClickDown;
			rayCast.ClickUpEvent -= ClickUp;
			anatomyOperation.HideOhterEvent -= Forcus;
			messager.RemoveListener(AnatomyMessageType.OnForcusOnFreeze.ToString(), Forcus);
			Debug.Log("解剖解冻");
			}

		public override void  UnFreeze()
		{
			base.UnFreeze();
			
			anatomyOperation.AddListener();
			rayCast.ClickEvent += ClickObject;
			rayCast.ClickEvent += ClickedObject;
			rayCast.ClickDownEvent += ClickDown;
			rayCast.ClickUpEvent += ClickUp;
			anatomyOperation.HideOhterEvent += Forcus;
			messager.AddListener(AnatomyMessageType.OnForcusOnFreeze.ToString(), Forcus);
			// Republishes the views on unfreeze because the list may have been replaced while
			// frozen.
			if (anatomyOperation.allModelViews.Count > 0)
			{
				AnatomyViewModel.CurrentAnatomyModelViews.Value = anatomyOperation.allModelViews.ToList();
				AnatomyViewModel.EnableAnim.Value = true;
			}
			Debug.Log("解剖重新解冻");
			}

		protected void ClickDown(GameObject _obj)
		{
			// Press and release messages are sent only while dragging is enabled.
			if(!anatomyOperation.EnableDrag)
				return;
			ManagerCenter.Dispatch((int)AnatomyMessageType.OnMouseDown, "0", null);
		}

		protected void ClickUp(GameObject _obj)
		{
			if(!anatomyOperation.EnableDrag)
				return;
			ManagerCenter.Dispatch((int)AnatomyMessageType.OnMouseUp, "0", null);
		}
		
		/// <summary>
		/// 检查点击的物体
		/// </summary>
		private void ClickedObject(object obj, bool op)
        {
			// Only an exact GameObject is handled; with op true it is selected, with op false the
			// selection is cleared.
			if (obj.GetType() == typeof(GameObject))
			{
				if (op)
					ClickObject((GameObject)obj);
				else
					ClickObject(null);
			}
		}
		/// <summary>
		/// 检查点击的物体
		/// </summary>
		protected virtual void ClickObject(GameObject _obj)
		{
			// A null click clears the selection in the operation and the view model, then notifies
			// the ClickObject listener with null.
			if(_obj == null)
			{
				anatomyOperation.Select(null);
				AnatomyViewModel.ModelInfo.Value = null;
				AnatomyViewModel.currentSelectObject.Value = null;
				if (AnatomyViewModel.ClickObject != null)
					AnatomyViewModel.ClickObject(null);
				return;
			}
			anatomyOperation.Select(_obj.name);
			AnatomyViewModel.currentSelectObject.Value = _obj;
			if (AnatomyViewModel.ClickObject!=null)
			{
				AnatomyViewModel.ClickObject(_obj);
			}
		}

		public void DbClickObject(GameObject _obj)
		{
			anatomyOperation.Select(_obj.name);
			AnatomyViewModel.currentSelectObject.Value = _obj;
			// Selects without calling ClickObject, then broadcasts a double-click message instead.
			messager.Broadcast(AnatomyMessageType.OnDbClickObject.ToString());
		}

		protected virtual void ClickedObject(GameObject _obj)
        {
			// Highlight state is reported only while the menu list is active and a ClickedObjState
			// listener exists.
			if (!AnatomyViewModel.MenuListActive.Value)
				return;
			if (AnatomyViewModel == null)
				return;
			if (AnatomyViewModel.ClickedObjState == null )
				return;
			if (_obj == null)
			{
				// Clicking empty space re-reports the previously clicked object with true, or
				// (null, false) when there was none, and then forgets it.
				if (AnatomyViewModel.currentClickObject.Value != null)
               {
					AnatomyViewModel.ClickedObjState(AnatomyViewModel.currentClickObject.Value, true);
				}
				else
                {
					AnatomyViewModel.ClickedObjState(null, false);
				}
					
               
                AnatomyViewModel.currentClickObject.Value = _obj;
                return;
			}
				
			Debug.Log("点击解剖物体" + _obj.name);
			AnatomyMarkPointCtrl markPointCtrl = SimpleContext.Get<IMarkPointCtrl>() as AnatomyMarkPointCtrl;
			//判断点击的是不是导览线的button，是阿拉伯数字，直接返回
			if( markPointCtrl != null && markPointCtrl.GetMarkType(_obj.name) == "BUTTON")
			{
				Debug.Log("点击阿拉伯数字" + _obj.name);
				return;
			}
			IAnatomyModelView view = anatomyOperation.GetView(_obj.name);
			// A registered model reports its own highlight state and clears the guide emphasis
			// marks.
			if (view != null)
			{
				AnatomyModelView amView = view as AnatomyModelView;
				if (AnatomyViewModel.ClickedObjState != null && amView!=null)
					AnatomyViewModel.ClickedObjState(_obj, amView.HightlightState);
				if (markPointCtrl != null)
				{
					
					// 点击了某个模型，就清空导览的标记效果（有标记效果是为了强调可以点击）。
					markPointCtrl.ClearMarkEffect();
				}
				
				AnatomyViewModel.currentClickObject.Value = _obj;
			}
			else if(markPointCtrl!=null && markPointCtrl.PointShow )
			{
				// Clicking a shown guide mark removes the highlight from the last clicked model
				// before reporting the mark's state.
				if (AnatomyViewModel.currentClickObject.Value != null)
				{
					view = anatomyOperation.GetView(AnatomyViewModel.currentClickObject.Value.name);
					if (view != null)
					{
						AnatomyModelView amView = view as AnatomyModelView;
						if (amView != null)
							amView.SetNoHighlight();
						AnatomyViewModel.currentClickObject.Value = null;
					}
				}
				Debug.Log("点击导览物体" + markPointCtrl.GetMarkState(_obj.name));
				if (AnatomyViewModel.ClickedObjState != null)
					AnatomyViewModel.ClickedObjState(_obj, markPointCtrl.GetMarkState(_obj.name));
			}
            else
            {
				// Any other object is reported as not highlighted.
				if (AnatomyViewModel.ClickedObjState != null)
					AnatomyViewModel.ClickedObjState(_obj,false);
			}
		}


	}


}
