// Stand-in for Loxodon Framework's bundle manager and bundle loaders (Loxodon.Framework.Bundles):
// the loader builders pick a loader by where a bundle lies, and each loader opens the bundle
// folder at its URI. Nothing is downloaded and nothing is decrypted: a remote URI or an encrypted
// bundle fails to load.
using System;
using System.Collections.Generic;
using System.IO;
using Loxodon.Framework.Asynchronous;
using Loxodon.Framework.Security.Cryptography;

namespace Loxodon.Framework.Bundles
{
    public enum LoadState
    {
        None,
        Loading,
        LoadSceneDone,
        Completed,
    }

    public enum Algorithm
    {
        AES,
    }

    public static class CryptographUtil
    {
        public static IStreamDecryptor GetDecryptor(Algorithm algorithm, byte[] key, byte[] iv)
        {
            // The algorithm argument is ignored in this stub, so every call gives a 128-bit
            // Rijndael cryptograph, unlike the framework, which picks the cryptograph by the
            // algorithm.
            return new RijndaelCryptograph(128, key, iv);
        }
    }

    public interface IBundleManager
    {
        IBundle GetBundle(string bundleName);
        IProgressResult<float, IBundle> LoadBundle(string bundleName, int priority);
        IProgressResult<float, IBundle[]> LoadBundle(string[] bundleNames, int priority);
    }

    public interface ILoaderBuilder
    {
        BundleLoader Create(BundleManager manager, BundleInfo bundleInfo);
    }

    public abstract class AbstractLoaderBuilder : ILoaderBuilder
    {
        protected AbstractLoaderBuilder(Uri baseUri)
        {
            BaseUri = baseUri;
        }

        public virtual Uri BaseUri { get; set; }

        public virtual bool IsRemoteUri(Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri)
                return false;
            string scheme = uri.Scheme.ToLowerInvariant();
            return scheme == "http" || scheme == "https" || scheme == "ftp";
        }

        public abstract BundleLoader Create(BundleManager manager, BundleInfo bundleInfo);
    }

    public class UnityWebRequestComplexLoaderBuilder : AbstractLoaderBuilder
    {
        private readonly bool useCache;
        private readonly IStreamDecryptor decryptor;

        public UnityWebRequestComplexLoaderBuilder(Uri baseUri, bool useCache, IStreamDecryptor decryptor) : base(baseUri)
        {
            this.useCache = useCache;
            this.decryptor = decryptor;
        }

        public override BundleLoader Create(BundleManager manager, BundleInfo bundleInfo)
        {
            // Every bundle is looked for under BaseUri in this stub, whereas the framework's
            // builder first checks the storable and read-only directories and, with useCache,
            // Unity's bundle cache, and builds the URI from the one that holds the bundle.
            Uri uri = new Uri(BaseUri, bundleInfo.Filename);
            if (bundleInfo.IsEncrypted)
            {
                if (decryptor != null && bundleInfo.Encoding.Equals(decryptor.AlgorithmName))
                    return new CryptographBundleLoader(uri, bundleInfo, manager, decryptor);
                throw new NotSupportedException(string.Format("The decryption algorithm \"{0}\" doesn't support !", bundleInfo.Encoding));
            }
            return new UnityWebRequestBundleLoader(uri, bundleInfo, manager, useCache);
        }
    }

    public abstract class BundleLoader
    {
        protected BundleLoader(Uri uri, BundleInfo bundleInfo, BundleManager manager)
        {
            Uri = uri;
            BundleInfo = bundleInfo;
            Manager = manager;
        }

        public Uri Uri { get; private set; }
        public BundleInfo BundleInfo { get; private set; }
        public BundleManager Manager { get; private set; }

        /// <summary>The bundle folder; throws when it can't be had.</summary>
        internal virtual string OpenFolder()
        {
            if (Uri == null || !Uri.IsAbsoluteUri || !Uri.IsFile)
                throw new NotSupportedException(string.Format("The bundle \"{0}\" can't be loaded from \"{1}\": only local folders are served.", BundleInfo.Name, Uri));
            string folder = Uri.LocalPath;
            if (!Directory.Exists(folder))
                throw new DirectoryNotFoundException(string.Format("The bundle \"{0}\" is not found at \"{1}\".", BundleInfo.Name, folder));
            return folder;
        }
    }

    public class FileAsyncBundleLoader : BundleLoader
    {
        public FileAsyncBundleLoader(Uri uri, BundleInfo bundleInfo, BundleManager manager) : base(uri, bundleInfo, manager)
        {
        }
    }

    public class UnityWebRequestBundleLoader : BundleLoader
    {
        /// <summary>
        /// useCache is ignored in this stub, whereas the framework's loader uses it to decide
        /// whether Unity's bundle cache is used.
        /// </summary>
        public UnityWebRequestBundleLoader(Uri uri, BundleInfo bundleInfo, BundleManager manager, bool useCache = true) : base(uri, bundleInfo, manager)
        {
        }
    }

    public class CryptographBundleLoader : BundleLoader
    {
        public CryptographBundleLoader(Uri uri, BundleInfo bundleInfo, BundleManager manager, IStreamDecryptor decryptor) : base(uri, bundleInfo, manager)
        {
        }

        internal override string OpenFolder()
        {
            throw new NotSupportedException(string.Format("The bundle \"{0}\" is encrypted; encrypted bundles are not served.", BundleInfo.Name));
        }
    }

    /// <summary>
    /// Loads bundles named in the manifest through the builder's loaders. Loading is done at once
    /// (the results come back done), and a loaded bundle stays loaded while a handle on it lives.
    /// </summary>
    public class BundleManager : IBundleManager
    {
        private readonly Dictionary<string, FolderBundle> loaded = new Dictionary<string, FolderBundle>();

        public BundleManager(BundleManifest manifest, ILoaderBuilder builder)
        {
            BundleManifest = manifest;
            LoaderBuilder = builder;
        }

        public virtual BundleManifest BundleManifest { get; set; }
        public virtual ILoaderBuilder LoaderBuilder { get; set; }

        /// <summary>
        /// The bundle if it is loaded already, null otherwise. The handle returned here doesn't
        /// hold the bundle: disposing it does nothing.
        /// </summary>
        public virtual IBundle GetBundle(string bundleName)
        {
            FolderBundle bundle;
            if (bundleName == null || !loaded.TryGetValue(bundleName, out bundle))
                return null;
            return new BundleHandle(this, bundle, false);
        }

        /// <summary>
        /// priority is ignored in this stub, whereas the framework uses it to order queued bundle
        /// loads.
        /// </summary>
        public virtual IProgressResult<float, IBundle> LoadBundle(string bundleName, int priority)
        {
            var result = new ProgressResult<float, IBundle>();
            try
            {
                var bundle = Load(bundleName);
                result.Progress = 1f;
                result.SetResult(bundle);
            }
            catch (Exception e)
            {
                result.SetException(e);
            }
            return result;
        }

        public virtual IProgressResult<float, IBundle[]> LoadBundle(string[] bundleNames, int priority)
        {
            var result = new ProgressResult<float, IBundle[]>();
            var bundles = new List<IBundle>();
            try
            {
                if (bundleNames == null)
                    throw new ArgumentNullException("bundleNames");
                for (int i = 0; i < bundleNames.Length; i++)
                {
                    bundles.Add(Load(bundleNames[i]));
                    result.Progress = (i + 1f) / bundleNames.Length;
                }
                result.Progress = 1f;
                result.SetResult(bundles.ToArray());
            }
            catch (Exception e)
            {
                foreach (var b in bundles)
                    b.Dispose();
                result.SetException(e);
            }
            return result;
        }

        private IBundle Load(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
                throw new ArgumentNullException("bundleName");
            FolderBundle existing;
            if (loaded.TryGetValue(bundleName, out existing))
            {
                existing.refCount++;
                return new BundleHandle(this, existing, true);
            }
            BundleInfo info = BundleManifest == null ? null : BundleManifest.GetBundleInfo(bundleName);
            if (info == null)
                throw new Exception(string.Format("The BundleInfo of \"{0}\" is not found.", bundleName));
            if (LoaderBuilder == null)
                throw new InvalidOperationException("No loader builder.");
            BundleLoader loader = LoaderBuilder.Create(this, info);
            var bundle = new FolderBundle(info, loader.OpenFolder());
            loaded[bundleName] = bundle;
            bundle.refCount++;
            return new BundleHandle(this, bundle, true);
        }

        internal void Release(FolderBundle bundle)
        {
            bundle.refCount--;
            FolderBundle current;
            if (bundle.refCount <= 0 && loaded.TryGetValue(bundle.Info.Name, out current) && current == bundle)
                loaded.Remove(bundle.Info.Name);
        }
    }
}
