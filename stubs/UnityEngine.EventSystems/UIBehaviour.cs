// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of the UI components, with Unity's message methods
// as protected virtuals (PlayerLoop finds them by name) and IsActive().
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return this != null && enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }
}
