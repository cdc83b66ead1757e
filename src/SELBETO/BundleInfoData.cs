/*
 * Serializable record describing one loadable bundle, whose public fields Unity's serializer fills
 * by name. New instances default to Type "model" with IsInit set to false.
 */
using System;
using UnityEngine;

namespace SELBETO
{
    [Serializable]
    public class BundleInfoData
    {
        public string Type;

        public string ModelIdentifier;

        public bool IsInit;

        public string BundlePath;

        public string NameCN;

        public string NameEN;

        public string Resume;

        public BundleInfoData()
        {
            Type = "model";
            IsInit = false;
        }
    }
}
