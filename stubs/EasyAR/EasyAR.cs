// Stand-in for EasyAR Sense (namespace easyar): the types the project's AR code and its part of
// easyar.Detail use. There is no AR engine and no camera here: buffers are plain memory, images
// and image targets keep what they are given, nothing is ever tracked. The rest of the partial
// class easyar.Detail is in EasyAR/Detail/ (built into the project, beside Detail.cs).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace easyar
{
    public enum PathType
    {
        Absolute,
        StreamingAssets,
        None,
    }

    public enum CameraState
    {
        Unknown,
        Disconnected,
        Preempted,
    }

    public enum CloudStatus
    {
        FoundTargets,
        NotFoundTargets,
        ReachedAccessLimit,
        RequestIntervalTooLow,
    }

    public enum PermissionStatus
    {
        Granted,
        Denied,
        Error,
    }

    public enum RecordStatus
    {
        FileSucceeded,
        FileFailed,
        LogInfo,
        LogError,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BlockInfo
    {
        public int x;
        public int y;
        public int z;
    }

    /// <summary>A value or nothing.</summary>
    public struct Optional<T>
    {
        private bool hasValue;
        private T value;

        public static Optional<T> Empty { get { return new Optional<T>(); } }

        public bool OnSome { get { return hasValue; } }

        public T Value
        {
            get
            {
                if (!hasValue)
                    throw new InvalidOperationException("Optional is empty.");
                return value;
            }
        }

        public static implicit operator Optional<T>(T v)
        {
            return new Optional<T> { hasValue = v != null, value = v };
        }
    }

    /// <summary>Runs the deleters it was given, last first, when disposed.</summary>
    public class AutoRelease : IDisposable
    {
        private readonly List<Action> deleters = new List<Action>();

        public void Add(Action deleter)
        {
            deleters.Add(deleter);
        }

        public T Add<T>(T p, Action<T> deleter)
        {
            deleters.Add(() => deleter(p));
            return p;
        }

        public void Dispose()
        {
            for (int i = deleters.Count - 1; i >= 0; i--)
                deleters[i]();
            deleters.Clear();
        }
    }

    /// <summary>The base of EasyAR's reference types; cdata is the engine's handle (none here).</summary>
    public class RefBase : IDisposable
    {
        internal RefBase(IntPtr cdata)
        {
            this.cdata = cdata;
        }

        public IntPtr cdata { get; private set; }

        public virtual void Dispose()
        {
        }
    }

    public class Target : RefBase
    {
        private readonly string targetName;

        internal Target(IntPtr cdata) : this(cdata, "")
        {
        }

        internal Target(IntPtr cdata, string name) : base(cdata)
        {
            targetName = name ?? "";
        }

        public string name()
        {
            return targetName;
        }
    }

    public class CADTarget : Target
    {
        internal CADTarget(IntPtr cdata) : base(cdata)
        {
        }
    }

    /// <summary>An image target built from parameters keeps their name, scale and image.</summary>
    public class ImageTarget : Target
    {
        private readonly float targetScale;
        private readonly List<Image> targetImages = new List<Image>();

        internal ImageTarget(IntPtr cdata) : base(cdata)
        {
        }

        private ImageTarget(ImageTargetParameters parameters) : base(IntPtr.Zero, parameters.Name)
        {
            targetScale = parameters.Scale;
            if (parameters.Image != null)
                targetImages.Add(parameters.Image);
        }

        public static Optional<ImageTarget> createFromParameters(ImageTargetParameters parameters)
        {
            if (parameters == null || parameters.Image == null)
                return Optional<ImageTarget>.Empty;
            return new ImageTarget(parameters);
        }

        /// <summary>EasyAR's target data can't be read without the engine: always empty.</summary>
        public static Optional<ImageTarget> createFromTargetData(Buffer buffer)
        {
            return Optional<ImageTarget>.Empty;
        }

        public List<Image> images()
        {
            return new List<Image>(targetImages);
        }

        public float scale()
        {
            return targetScale;
        }
    }

    public class ImageTargetParameters : RefBase
    {
        public ImageTargetParameters() : base(IntPtr.Zero)
        {
        }

        internal Image Image { get; private set; }
        internal string Name { get; private set; }
        internal float Scale { get; private set; }

        public void setImage(Image image) { Image = image; }
        public void setName(string name) { Name = name; }
        public void setScale(float scale) { Scale = scale; }
        public void setUid(string uid) { }
        public void setMeta(string meta) { }
    }

    /// <summary>An image holds the bytes it was made from; nothing is decoded.</summary>
    public class Image : RefBase
    {
        internal Image(IntPtr cdata) : base(cdata)
        {
        }

        internal Image(byte[] bytes) : base(IntPtr.Zero)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; private set; }
    }

    /// <summary>A block of unmanaged memory, freed on Dispose.</summary>
    public class Buffer : RefBase
    {
        private IntPtr memory;
        private readonly int size;

        internal Buffer(IntPtr cdata) : base(cdata)
        {
        }

        private Buffer(int size) : base(IntPtr.Zero)
        {
            this.size = size;
            memory = Marshal.AllocHGlobal(Math.Max(size, 1));
        }

        public static Buffer create(int size)
        {
            return new Buffer(size);
        }

        public IntPtr data()
        {
            return memory;
        }

        internal byte[] ToArray()
        {
            var bytes = new byte[size];
            if (memory != IntPtr.Zero && size > 0)
                Marshal.Copy(memory, bytes, 0, size);
            return bytes;
        }

        public override void Dispose()
        {
            if (memory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(memory);
                memory = IntPtr.Zero;
            }
        }
    }

    public static class ImageHelper
    {
        /// <summary>An image holding the buffer's bytes; empty for an empty buffer.</summary>
        public static Optional<Image> decode(Buffer buffer)
        {
            if (buffer == null)
                return Optional<Image>.Empty;
            var bytes = buffer.ToArray();
            if (bytes.Length == 0)
                return Optional<Image>.Empty;
            return new Image(bytes);
        }
    }

    public class PlaneData : RefBase
    {
        internal PlaneData(IntPtr cdata) : base(cdata)
        {
        }
    }

    public class InputFrame : RefBase
    {
        internal InputFrame(IntPtr cdata) : base(cdata)
        {
        }
    }

    public class OutputFrame : RefBase
    {
        internal OutputFrame(IntPtr cdata) : base(cdata)
        {
        }
    }

    public class FeedbackFrame : RefBase
    {
        internal FeedbackFrame(IntPtr cdata) : base(cdata)
        {
        }
    }

    public static class Utility
    {
        /// <summary>A file URL for a local path; a URL is kept as it is.</summary>
        public static string AddFileHeader(string path)
        {
            if (string.IsNullOrEmpty(path) || path.Contains("://"))
                return path;
            return "file://" + (path.StartsWith("/") ? "" : "/") + path.Replace('\\', '/');
        }

        /// <summary>Sets the transform's local position, rotation and scale from a pose matrix.</summary>
        public static void SetMatrixOnTransform(Transform t, Matrix4x4 mat)
        {
            var right = new Vector3(mat.m00, mat.m10, mat.m20);
            var up = new Vector3(mat.m01, mat.m11, mat.m21);
            var forward = new Vector3(mat.m02, mat.m12, mat.m22);
            t.localPosition = new Vector3(mat.m03, mat.m13, mat.m23);
            t.localRotation = Quaternion.LookRotation(forward, up);
            t.localScale = new Vector3(right.magnitude, up.magnitude, forward.magnitude);
        }
    }

    /// <summary>Draws the camera image behind the scene: no camera here, nothing is drawn.</summary>
    public class CameraImageRenderer : MonoBehaviour
    {
    }
}

namespace Sample
{
    /// <summary>EasyAR sample script that loads the image targets made on the fly: none here.</summary>
    public class ImageTargetManager : MonoBehaviour
    {
        public void LoadTarget()
        {
        }

        public void ClearAllTarget()
        {
        }
    }

    /// <summary>EasyAR sample script that saves camera shots as target images: no camera here.</summary>
    public class FilesManager : MonoBehaviour
    {
        public void StartTakePhoto()
        {
        }

        public void ClearTexture()
        {
        }
    }
}
