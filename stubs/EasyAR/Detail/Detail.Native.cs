// Stand-in for the rest of EasyAR's partial class easyar.Detail, whose other part is the project's
// src/easyar/Detail.cs. A partial class is one class of one assembly, so this file is
// built into the project (SELBETO.csproj), not into Stubs. It declares the engine's native entry
// points that Detail.cs calls (they are never reached: there is no engine here, so no native
// object and no callback ever comes), the functor and optional structs, and the helpers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace easyar
{
    internal static partial class Detail
    {
        private const string EasyARLibrary = "EasyAR";

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_Target__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_Target__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_CADTarget__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_CADTarget__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ImageTarget__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_ImageTarget__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_Image__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_Image__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_PlaneData__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_PlaneData__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_Buffer__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_Buffer__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_InputFrame__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_InputFrame__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_FeedbackFrame__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_FeedbackFrame__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_OutputFrame__retain(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_OutputFrame__typeName(IntPtr This);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfTarget__ctor(IntPtr begin, IntPtr end, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfTarget__dtor(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfTarget_copy(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int easyar_ListOfTarget_size(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_ListOfTarget_at(IntPtr This, int index);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfCADTarget__ctor(IntPtr begin, IntPtr end, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfCADTarget__dtor(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfCADTarget_copy(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int easyar_ListOfCADTarget_size(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_ListOfCADTarget_at(IntPtr This, int index);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfImageTarget__ctor(IntPtr begin, IntPtr end, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfImageTarget__dtor(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfImageTarget_copy(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int easyar_ListOfImageTarget_size(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_ListOfImageTarget_at(IntPtr This, int index);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfImage__ctor(IntPtr begin, IntPtr end, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfImage__dtor(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfImage_copy(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int easyar_ListOfImage_size(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_ListOfImage_at(IntPtr This, int index);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfPlaneData__ctor(IntPtr begin, IntPtr end, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfPlaneData__dtor(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfPlaneData_copy(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int easyar_ListOfPlaneData_size(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_ListOfPlaneData_at(IntPtr This, int index);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfBlockInfo__ctor(IntPtr begin, IntPtr end, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfBlockInfo__dtor(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfBlockInfo_copy(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int easyar_ListOfBlockInfo_size(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern BlockInfo easyar_ListOfBlockInfo_at(IntPtr This, int index);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfOutputFrame__ctor(IntPtr begin, IntPtr end, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfOutputFrame__dtor(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_ListOfOutputFrame_copy(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int easyar_ListOfOutputFrame_size(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_ListOfOutputFrame_at(IntPtr This, int index);

        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_String_from_utf8(IntPtr begin, IntPtr end, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr easyar_String_begin(IntPtr This);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_String_copy(IntPtr This, out IntPtr Return);
        [DllImport(EasyARLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void easyar_String__dtor(IntPtr This);

        [StructLayout(LayoutKind.Sequential)]
        public struct OptionalOfBuffer
        {
            [MarshalAs(UnmanagedType.I1)]
            public bool has_value;
            public IntPtr value;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromOutputFrame
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, IntPtr arg0, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromTargetAndBool
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, IntPtr arg0, [MarshalAs(UnmanagedType.I1)] bool arg1, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromCloudStatusAndListOfTarget
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, CloudStatus arg0, IntPtr arg1, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromInputFrame
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, IntPtr arg0, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromPermissionStatusAndString
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, PermissionStatus arg0, IntPtr arg1, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromRecordStatusAndString
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, RecordStatus arg0, IntPtr arg1, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromOptionalOfBuffer
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, OptionalOfBuffer arg0, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromBool
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, [MarshalAs(UnmanagedType.I1)] bool arg0, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromCameraState
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, CameraState arg0, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfVoidFromFeedbackFrame
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, IntPtr arg0, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FunctorOfOutputFrameFromListOfOutputFrame
        {
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void FunctionDelegate(IntPtr state, IntPtr arg0, out IntPtr Return, out IntPtr exception);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            public delegate void DestroyDelegate(IntPtr _state);

            public IntPtr _state;
            public FunctionDelegate _func;
            public DestroyDelegate _destroy;
        }

        public static TR map<T, TR>(this T t, Func<T, TR> f)
        {
            return f(t);
        }

        /// <summary>Wraps a native object in its managed type (the type's IntPtr constructor).</summary>
        public static T Object_from_c<T>(IntPtr ptr, Func<IntPtr, IntPtr> typeNameGetter)
        {
            if (ptr == IntPtr.Zero)
            {
                throw new ArgumentNullException("ptr");
            }
            // typeNameGetter is ignored and T itself is always built. EasyAR instead reads the
            // native type name and builds the matching registered managed type, which may be a
            // subclass of T.
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { ptr }, null);
        }

        /// <summary>Takes ownership of a native string and returns its text.</summary>
        public static string String_from_c(AutoRelease ar, IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                throw new ArgumentNullException("ptr");
            }
            ar.Add(ptr, easyar_String__dtor);
            return Marshal.PtrToStringUTF8(easyar_String_begin(ptr));
        }

        /// <summary>A new native string holding s; the caller owns it.</summary>
        public static IntPtr String_to_c_inner(string s)
        {
            var bytes = Encoding.UTF8.GetBytes(s ?? "");
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                var begin = handle.AddrOfPinnedObject();
                IntPtr ret;
                easyar_String_from_utf8(begin, new IntPtr(begin.ToInt64() + bytes.Length), out ret);
                return ret;
            }
            finally
            {
                handle.Free();
            }
        }

        public static List<OutputFrame> ListOfOutputFrame_from_c(AutoRelease ar, IntPtr l)
        {
            if (l == IntPtr.Zero)
            {
                throw new ArgumentNullException();
            }
            ar.Add(l, easyar_ListOfOutputFrame__dtor);
            int size = easyar_ListOfOutputFrame_size(l);
            var ret = new List<OutputFrame>();
            ret.Capacity = size;
            for (int i = 0; i != size; ++i)
            {
                var arg0 = easyar_ListOfOutputFrame_at(l, i);
                easyar_OutputFrame__retain(arg0, out arg0);
                ret.Add(Object_from_c<OutputFrame>(arg0, easyar_OutputFrame__typeName));
            }
            return ret;
        }

        public static void FunctorOfVoidFromOutputFrame_func(IntPtr state, IntPtr arg0, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                using (var _ = new AutoRelease())
                {
                    easyar_OutputFrame__retain(arg0, out arg0);
                    var sarg0 = Object_from_c<OutputFrame>(arg0, easyar_OutputFrame__typeName);
                    _.Add(() => sarg0.Dispose());
                    ((Action<OutputFrame>)(((GCHandle)state).Target))(sarg0);
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        public static void FunctorOfVoidFromOutputFrame_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }
    }
}
