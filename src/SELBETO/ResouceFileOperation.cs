/*
 * Reads text assets from Resources, either synchronously or as a coroutine. Both paths turn a
 * rooted file path into a Resources path: join root and path with "/", collapse doubled slashes,
 * and cut everything from the last '.' because Resources paths carry no extension. For root
 * "Config/" and path "a/b.txt" the lookup is "Config/a/b".
 */
using System;
using UnityEngine;

namespace SELBETO
{
	public class ResouceFileOperation : AbstractFileOperation
	{
		public ResouceFileOperation(string _rootPath):base(_rootPath)
		{

		}
		public override string ReadFile(string _path)
		{	
			using (PString stringBuilder = new PString())
			{
				stringBuilder.Add(mRootPath);
				if (!string.IsNullOrEmpty(mRootPath))
				{
					stringBuilder.Add("/");
				}
				stringBuilder.Add(_path);
				var t = stringBuilder.Replace("//", "/");
				TextAsset txt;
				if (stringBuilder.Value.Contains("."))
				{
					int index = stringBuilder.Value.LastIndexOf(".");
					stringBuilder.Value = stringBuilder.Value.Substring(0, index);

				}
				txt = Resources.Load<TextAsset>(stringBuilder.ToString());
				Debug.LogFormat("2:{0}", stringBuilder.Value);
				// A missing asset returns null instead of throwing.
				if (txt == null)
				{
					return null;
				}
				Debug.LogFormat("3:{0}", txt.text);
				return txt.text;
			}
		}

		public override System.Collections.IEnumerator ReadFileAsyn(string _path, Action<string> _result)
		{
			using (PString stringBuilder = new PString())
			{
				stringBuilder.Add(mRootPath);
				if (!string.IsNullOrEmpty(mRootPath))
				{
					stringBuilder.Add("/");
				}
				stringBuilder.Add( _path);
				var t = stringBuilder.Replace("//", "/");
				if (stringBuilder.Value.Contains("."))
				{
					int index = stringBuilder.Value.LastIndexOf(".");
					stringBuilder.Value = stringBuilder.Value.Substring(0, index);

				}
				ResourceRequest resourceRequest = Resources.LoadAsync<TextAsset>(stringBuilder.ToString());
				// The PString lives across the yield and is disposed when the coroutine ends. The
				// callback gets null for a missing asset and is skipped when it is itself null.
				yield return resourceRequest;
				TextAsset txt = resourceRequest.asset as TextAsset;
				if (_result != null)
				{
					_result(txt == null ? null : txt.text);
				}

				Debug.LogFormat("2:{0}", stringBuilder.Value);
			}
		}
	}
}
