/*
 * Picks the loader for a bundle from where its file is found and whether it is encrypted. Create
 * first returns a web-request loader for cached bundles when caching is on. Otherwise it prefers
 * the storable directory, then the read-only directory, and otherwise keeps the builder's base
 * URI. Encrypted bundles need a matching decryptor. Unencrypted ones get a web-request loader for
 * remote URIs and a file loader for local ones.
 */
using Loxodon.Framework.Bundles;
using Loxodon.Framework.Security.Cryptography;
using System;

namespace Loxodon.Framework.Examples.Bundle
{
	public class CustomBundleLoaderBuilder : AbstractLoaderBuilder
	{
		private bool useCache;
		private IStreamDecryptor decryptor;

		public CustomBundleLoaderBuilder(Uri baseUri, bool useCache) : this(baseUri, useCache, null)
		{
		}

		/// <summary>
		/// The decryptor may be null, in which case Create throws for any encrypted bundle that is
		/// not served from the cache.
		/// </summary>
		public CustomBundleLoaderBuilder(Uri baseUri, bool useCache, IStreamDecryptor decryptor) : base(baseUri)
		{
			this.useCache = useCache;
			this.decryptor = decryptor;
		}

		public override BundleLoader Create(BundleManager manager, BundleInfo bundleInfo)
		{
			Uri baseUri = BaseUri;

			if (useCache)
			{
				// A cached bundle returns here, before the encryption check, so it never goes to
				// the decrypting loader.
				if (BundleUtil.ExistsInCache(bundleInfo))
				{
					baseUri = BaseUri;
					return new UnityWebRequestBundleLoader(new Uri(baseUri, bundleInfo.Filename), bundleInfo, manager, useCache);
				}
			}

			// When the bundle exists in both places, the storable directory wins over the
			// read-only one.
			if (BundleUtil.ExistsInStorableDirectory(bundleInfo))
			{
				baseUri = new Uri(BundleUtil.GetStorableDirectory());
			}
			else if (BundleUtil.ExistsInReadOnlyDirectory(bundleInfo))
			{
				baseUri = new Uri(BundleUtil.GetReadOnlyDirectory());
			}

			if (bundleInfo.IsEncrypted)
			{
				// Encrypted bundles come here even when the base URI is remote. A null decryptor,
				// or an Encoding that differs from its AlgorithmName, falls through to the
				// exception.
				if (decryptor != null && bundleInfo.Encoding.Equals(decryptor.AlgorithmName))
				{
					return new CryptographBundleLoader(new Uri(baseUri, bundleInfo.Filename), bundleInfo, manager, decryptor);
				}
				throw new NotSupportedException(string.Format("The decryption algorithm \"{0}\" doesn't support !", bundleInfo.Encoding));
			}

			if (IsRemoteUri(baseUri))
				return new UnityWebRequestBundleLoader(new Uri(baseUri, bundleInfo.Filename), bundleInfo, manager, useCache);

			return new FileAsyncBundleLoader(new Uri(baseUri, bundleInfo.Filename), bundleInfo, manager);
		}
	}
}
