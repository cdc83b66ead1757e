/*
 * Bridges managed delegates and lists to the native handle-based calls of the easyar library. Each
 * callback kind has three static members. A _to_c method holds the delegate in a GCHandle and
 * packs that handle with the matching _func and _destroy methods into a struct. _func is what
 * native code calls with raw handles: it turns them into managed objects and invokes the delegate.
 * _destroy frees the handle. The ListOf pairs move collections: _to_c builds a native list from a
 * pinned array, _from_c reads a native list element by element, and both hand clean-up to an
 * AutoRelease that runs deleters newest first on Dispose.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;

namespace easyar
{
    internal static partial class Detail
    {
        /// <summary>
        /// Wraps an Action&lt;OutputFrame&gt; for native code; the Normal GCHandle keeps the
        /// delegate reachable until something frees that handle, and the struct carries both the
        /// handle and the callbacks that use it.
        /// </summary>
        public static FunctorOfVoidFromOutputFrame FunctorOfVoidFromOutputFrame_to_c(Action<OutputFrame> f)
        {
            // A null delegate is rejected before any handle is allocated, so nothing needs freeing
            // on this path.
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromOutputFrame { _state = (IntPtr)state, _func = FunctorOfVoidFromOutputFrame_func, _destroy = FunctorOfVoidFromOutputFrame_destroy };
        }

        /// <summary>
        /// Marks the static method as a native callback with the functor's delegate type, which
        /// ahead-of-time compiled Unity builds need before native code may call it.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromTargetAndBool.FunctionDelegate))]
        public static void FunctorOfVoidFromTargetAndBool_func(IntPtr state, IntPtr arg0, bool arg1, out IntPtr exception)
        {
            // Zero tells the native caller the call succeeded; the out parameter must be assigned
            // on every path, and only the catch overwrites it.
            exception = IntPtr.Zero;
            try
            {
                // Everything added to this AutoRelease runs when the block ends, whether the
                // delegate returns or throws.
                using (var _ = new AutoRelease())
                {
                    // The out argument replaces arg0 with the handle the retain call returns, and
                    // the managed Target is built on that handle rather than directly on the
                    // caller's argument.
                    easyar_Target__retain(arg0, out arg0);
                    var sarg0 = Object_from_c<Target>(arg0, easyar_Target__typeName);
                    // The Target is disposed at block exit, so a delegate that stores the object
                    // past the call keeps a wrapper that has already been disposed.
                    _.Add(() => sarg0.Dispose());
                    var sarg1 = arg1;
                    ((Action<Target, bool>)(((GCHandle)state).Target))(sarg0, sarg1);
                }
            }
            catch (Exception e)
            {
                // The exception text, stack trace included, goes back as a native string, so no
                // managed exception unwinds into native frames.
                exception = String_to_c_inner(e.ToString());
            }
        }

        /// <summary>
        /// Called by the native side when it drops the functor; after Free the state pointer no
        /// longer refers to the delegate, so _func must not be called with it again.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromTargetAndBool.DestroyDelegate))]
        public static void FunctorOfVoidFromTargetAndBool_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        /// <summary>
        /// Pairs the Target-and-bool delegate with the two callbacks above; the caller gets a
        /// struct, not the delegate itself.
        /// </summary>
        public static FunctorOfVoidFromTargetAndBool FunctorOfVoidFromTargetAndBool_to_c(Action<Target, bool> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            // The handle's IntPtr is the only reference native code receives; _func and _destroy
            // cast it back to a GCHandle to reach or free the delegate.
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromTargetAndBool { _state = (IntPtr)state, _func = FunctorOfVoidFromTargetAndBool_func, _destroy = FunctorOfVoidFromTargetAndBool_destroy };
        }

        /// <summary>
        /// Builds a native list from Targets by copying each one's cdata handle into a flat IntPtr
        /// array and passing the native constructor a begin and end pointer over it.
        /// </summary>
        public static IntPtr ListOfTarget_to_c(AutoRelease ar, List<Target> l)
        {
            if (l == null)
            {
                throw new ArgumentNullException();
            }
            // Only handles travel; a null element throws NullReferenceException here, before
            // anything is pinned.
            var array = l.Select(e => e.cdata).ToArray();
            // Pinning stops the collector from moving the array while the native constructor reads
            // it through raw pointers.
            var array_pinned = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                var array_first_elem = Marshal.UnsafeAddrOfPinnedArrayElement(array, 0);
                // The end pointer is one past the last element: with three targets in a 64-bit
                // process it is first + 8 * 3 = first + 24 bytes.
                var array_last_elem = new IntPtr(array_first_elem.ToInt64() + IntPtr.Size * (array.Length));
                IntPtr cdata;
                easyar_ListOfTarget__ctor(array_first_elem, array_last_elem, out cdata);
                // The new native list is owned by ar, whose Dispose calls the list destructor; the
                // returned handle is valid only until then.
                return ar.Add(cdata, easyar_ListOfTarget__dtor);
            }
            finally
            {
                // The pin ends as soon as the constructor returns, so the native side may read the
                // array only during that call.
                array_pinned.Free();
            }
        }

        /// <summary>
        /// Turns a native list handle into a List&lt;Target&gt; and hands ar the job of destroying
        /// the native list.
        /// </summary>
        public static List<Target> ListOfTarget_from_c(AutoRelease ar, IntPtr l)
        {
            // A zero handle throws ArgumentNullException, just as a null list does in the _to_c
            // direction.
            if (l == IntPtr.Zero)
            {
                throw new ArgumentNullException();
            }
            // The destructor is registered before any element is read, so the list is still
            // destroyed when ar is disposed even if a later step throws.
            ar.Add(l, easyar_ListOfTarget__dtor);
            int size = easyar_ListOfTarget_size(l);
            var ret = new List<Target>();
            // Capacity comes from the native size so the loop adds without the list regrowing.
            ret.Capacity = size;
            for (int i = 0; i != size; ++i)
            {
                var arg0 = easyar_ListOfTarget_at(l, i);
                // Each element handle goes through the retain call before wrapping; unlike the
                // list, these wrappers are not added to ar, so disposing them is left to the
                // caller.
                easyar_Target__retain(arg0, out arg0);
                ret.Add(Object_from_c<Target>(arg0, easyar_Target__typeName));
            }
            return ret;
        }

        /// <summary>
        /// Same scheme as ListOfTarget_to_c, over CADTarget handles and the CADTarget list
        /// constructor.
        /// </summary>
        public static IntPtr ListOfCADTarget_to_c(AutoRelease ar, List<CADTarget> l)
        {
            if (l == null)
            {
                throw new ArgumentNullException();
            }
            var array = l.Select(e => e.cdata).ToArray();
            var array_pinned = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                var array_first_elem = Marshal.UnsafeAddrOfPinnedArrayElement(array, 0);
                var array_last_elem = new IntPtr(array_first_elem.ToInt64() + IntPtr.Size * (array.Length));
                IntPtr cdata;
                easyar_ListOfCADTarget__ctor(array_first_elem, array_last_elem, out cdata);
                return ar.Add(cdata, easyar_ListOfCADTarget__dtor);
            }
            finally
            {
                array_pinned.Free();
            }
        }

        /// <summary>
        /// Same as ListOfTarget_from_c, with each element retained and wrapped as a CADTarget.
        /// </summary>
        public static List<CADTarget> ListOfCADTarget_from_c(AutoRelease ar, IntPtr l)
        {
            if (l == IntPtr.Zero)
            {
                throw new ArgumentNullException();
            }
            ar.Add(l, easyar_ListOfCADTarget__dtor);
            int size = easyar_ListOfCADTarget_size(l);
            var ret = new List<CADTarget>();
            ret.Capacity = size;
            for (int i = 0; i != size; ++i)
            {
                var arg0 = easyar_ListOfCADTarget_at(l, i);
                easyar_CADTarget__retain(arg0, out arg0);
                ret.Add(Object_from_c<CADTarget>(arg0, easyar_CADTarget__typeName));
            }
            return ret;
        }

        /// <summary>
        /// Native code calls this with a status value and a list handle; the status enum passes
        /// through unchanged.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromCloudStatusAndListOfTarget.FunctionDelegate))]
        public static void FunctorOfVoidFromCloudStatusAndListOfTarget_func(IntPtr state, CloudStatus arg0, IntPtr arg1, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                // The explicit try/finally does what the using blocks elsewhere do: the
                // AutoRelease is disposed whether the delegate returns or throws.
                var _ = new AutoRelease();
                try
                {
                    var sarg0 = arg0;
                    // The copy call's handle replaces arg1, so ListOfTarget_from_c registers its
                    // destructor on that handle, not on the one the native caller passed.
                    easyar_ListOfTarget_copy(arg1, out arg1);
                    var sarg1 = ListOfTarget_from_c(_, arg1);
                    // The element Dispose calls are added after the list destructor, and
                    // AutoRelease runs deleters newest first, so on exit every Target is disposed
                    // before the list destructor runs.
                    sarg1.ForEach(e => _.Add(() => e.Dispose()));
                    ((Action<CloudStatus, List<Target>>)(((GCHandle)state).Target))(sarg0, sarg1);
                }
                finally
                {
                    if (_ != null) { ((IDisposable)_).Dispose(); }
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromCloudStatusAndListOfTarget.DestroyDelegate))]
        public static void FunctorOfVoidFromCloudStatusAndListOfTarget_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        /// <summary>
        /// Wraps the status-and-list delegate with the same GCHandle lifetime as the other
        /// functors.
        /// </summary>
        public static FunctorOfVoidFromCloudStatusAndListOfTarget FunctorOfVoidFromCloudStatusAndListOfTarget_to_c(Action<CloudStatus, List<Target>> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromCloudStatusAndListOfTarget { _state = (IntPtr)state, _func = FunctorOfVoidFromCloudStatusAndListOfTarget_func, _destroy = FunctorOfVoidFromCloudStatusAndListOfTarget_destroy };
        }

        /// <summary>
        /// BlockInfo is a plain sequential struct, so the array holds the values themselves, not
        /// handles.
        /// </summary>
        public static IntPtr ListOfBlockInfo_to_c(AutoRelease ar, List<BlockInfo> l)
        {
            if (l == null)
            {
                throw new ArgumentNullException();
            }
            // ToArray copies the struct values, so the native constructor reads a snapshot that
            // later changes to the caller's list don't touch.
            var array = l.Select(e => e).ToArray();
            var array_pinned = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                var array_first_elem = Marshal.UnsafeAddrOfPinnedArrayElement(array, 0);
                // The stride is the marshalled size of BlockInfo, three ints or 12 bytes, so two
                // blocks end at first + 24.
                var array_last_elem = new IntPtr(array_first_elem.ToInt64() + Marshal.SizeOf(typeof(BlockInfo)) * (array.Length));
                IntPtr cdata;
                easyar_ListOfBlockInfo__ctor(array_first_elem, array_last_elem, out cdata);
                return ar.Add(cdata, easyar_ListOfBlockInfo__dtor);
            }
            finally
            {
                array_pinned.Free();
            }
        }

        /// <summary>
        /// Blocks come back by value: there is no retain and no Dispose per element, only the
        /// native list destructor registered with ar.
        /// </summary>
        public static List<BlockInfo> ListOfBlockInfo_from_c(AutoRelease ar, IntPtr l)
        {
            if (l == IntPtr.Zero)
            {
                throw new ArgumentNullException();
            }
            ar.Add(l, easyar_ListOfBlockInfo__dtor);
            int size = easyar_ListOfBlockInfo_size(l);
            var ret = new List<BlockInfo>();
            ret.Capacity = size;
            for (int i = 0; i != size; ++i)
            {
                var arg0 = easyar_ListOfBlockInfo_at(l, i);
                // Each BlockInfo is copied into the managed list, so it stays valid after ar
                // destroys the native list.
                ret.Add(arg0);
            }
            return ret;
        }

        /// <summary>
        /// Same handling as the Target callback: retain, wrap, schedule Dispose for block exit,
        /// then invoke the delegate.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromInputFrame.FunctionDelegate))]
        public static void FunctorOfVoidFromInputFrame_func(IntPtr state, IntPtr arg0, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                using (var _ = new AutoRelease())
                {
                    easyar_InputFrame__retain(arg0, out arg0);
                    var sarg0 = Object_from_c<InputFrame>(arg0, easyar_InputFrame__typeName);
                    _.Add(() => sarg0.Dispose());
                    ((Action<InputFrame>)(((GCHandle)state).Target))(sarg0);
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromInputFrame.DestroyDelegate))]
        public static void FunctorOfVoidFromInputFrame_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        /// <summary>
        /// Wraps an Action&lt;InputFrame&gt; with a Normal GCHandle that the matching _destroy
        /// callback frees.
        /// </summary>
        public static FunctorOfVoidFromInputFrame FunctorOfVoidFromInputFrame_to_c(Action<InputFrame> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromInputFrame { _state = (IntPtr)state, _func = FunctorOfVoidFromInputFrame_func, _destroy = FunctorOfVoidFromInputFrame_destroy };
        }

        /// <summary>
        /// Same scheme as ListOfTarget_to_c, over ImageTarget handles.
        /// </summary>
        public static IntPtr ListOfImageTarget_to_c(AutoRelease ar, List<ImageTarget> l)
        {
            if (l == null)
            {
                throw new ArgumentNullException();
            }
            var array = l.Select(e => e.cdata).ToArray();
            var array_pinned = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                var array_first_elem = Marshal.UnsafeAddrOfPinnedArrayElement(array, 0);
                var array_last_elem = new IntPtr(array_first_elem.ToInt64() + IntPtr.Size * (array.Length));
                IntPtr cdata;
                easyar_ListOfImageTarget__ctor(array_first_elem, array_last_elem, out cdata);
                return ar.Add(cdata, easyar_ListOfImageTarget__dtor);
            }
            finally
            {
                array_pinned.Free();
            }
        }

        /// <summary>
        /// Same as ListOfTarget_from_c, with each element retained and wrapped as an ImageTarget.
        /// </summary>
        public static List<ImageTarget> ListOfImageTarget_from_c(AutoRelease ar, IntPtr l)
        {
            if (l == IntPtr.Zero)
            {
                throw new ArgumentNullException();
            }
            ar.Add(l, easyar_ListOfImageTarget__dtor);
            int size = easyar_ListOfImageTarget_size(l);
            var ret = new List<ImageTarget>();
            ret.Capacity = size;
            for (int i = 0; i != size; ++i)
            {
                var arg0 = easyar_ListOfImageTarget_at(l, i);
                easyar_ImageTarget__retain(arg0, out arg0);
                ret.Add(Object_from_c<ImageTarget>(arg0, easyar_ImageTarget__typeName));
            }
            return ret;
        }

        /// <summary>
        /// Same scheme as ListOfTarget_to_c, over Image handles.
        /// </summary>
        public static IntPtr ListOfImage_to_c(AutoRelease ar, List<Image> l)
        {
            if (l == null)
            {
                throw new ArgumentNullException();
            }
            var array = l.Select(e => e.cdata).ToArray();
            var array_pinned = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                var array_first_elem = Marshal.UnsafeAddrOfPinnedArrayElement(array, 0);
                var array_last_elem = new IntPtr(array_first_elem.ToInt64() + IntPtr.Size * (array.Length));
                IntPtr cdata;
                easyar_ListOfImage__ctor(array_first_elem, array_last_elem, out cdata);
                return ar.Add(cdata, easyar_ListOfImage__dtor);
            }
            finally
            {
                array_pinned.Free();
            }
        }

        /// <summary>
        /// Same as ListOfTarget_from_c, with each element retained and wrapped as an Image.
        /// </summary>
        public static List<Image> ListOfImage_from_c(AutoRelease ar, IntPtr l)
        {
            if (l == IntPtr.Zero)
            {
                throw new ArgumentNullException();
            }
            ar.Add(l, easyar_ListOfImage__dtor);
            int size = easyar_ListOfImage_size(l);
            var ret = new List<Image>();
            ret.Capacity = size;
            for (int i = 0; i != size; ++i)
            {
                var arg0 = easyar_ListOfImage_at(l, i);
                easyar_Image__retain(arg0, out arg0);
                ret.Add(Object_from_c<Image>(arg0, easyar_Image__typeName));
            }
            return ret;
        }

        /// <summary>
        /// Native code passes a status and a string handle; only the string needs conversion.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromPermissionStatusAndString.FunctionDelegate))]
        public static void FunctorOfVoidFromPermissionStatusAndString_func(IntPtr state, PermissionStatus arg0, IntPtr arg1, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                var _ = new AutoRelease();
                try
                {
                    var sarg0 = arg0;
                    // The string handle is replaced by the copy call's result before conversion,
                    // and String_from_c receives the AutoRelease, so any clean-up it registers
                    // runs when the finally disposes it.
                    easyar_String_copy(arg1, out arg1);
                    var sarg1 = String_from_c(_, arg1);
                    ((Action<PermissionStatus, string>)(((GCHandle)state).Target))(sarg0, sarg1);
                }
                finally
                {
                    if (_ != null) { ((IDisposable)_).Dispose(); }
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromPermissionStatusAndString.DestroyDelegate))]
        public static void FunctorOfVoidFromPermissionStatusAndString_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        public static FunctorOfVoidFromPermissionStatusAndString FunctorOfVoidFromPermissionStatusAndString_to_c(Action<PermissionStatus, string> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromPermissionStatusAndString { _state = (IntPtr)state, _func = FunctorOfVoidFromPermissionStatusAndString_func, _destroy = FunctorOfVoidFromPermissionStatusAndString_destroy };
        }

        /// <summary>
        /// Same flow as the permission callback, with RecordStatus as the status value.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromRecordStatusAndString.FunctionDelegate))]
        public static void FunctorOfVoidFromRecordStatusAndString_func(IntPtr state, RecordStatus arg0, IntPtr arg1, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                var _ = new AutoRelease();
                try
                {
                    var sarg0 = arg0;
                    easyar_String_copy(arg1, out arg1);
                    var sarg1 = String_from_c(_, arg1);
                    ((Action<RecordStatus, string>)(((GCHandle)state).Target))(sarg0, sarg1);
                }
                finally
                {
                    if (_ != null) { ((IDisposable)_).Dispose(); }
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromRecordStatusAndString.DestroyDelegate))]
        public static void FunctorOfVoidFromRecordStatusAndString_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        public static FunctorOfVoidFromRecordStatusAndString FunctorOfVoidFromRecordStatusAndString_to_c(Action<RecordStatus, string> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromRecordStatusAndString { _state = (IntPtr)state, _func = FunctorOfVoidFromRecordStatusAndString_func, _destroy = FunctorOfVoidFromRecordStatusAndString_destroy };
        }

        /// <summary>
        /// Same scheme as ListOfTarget_to_c, over PlaneData handles.
        /// </summary>
        public static IntPtr ListOfPlaneData_to_c(AutoRelease ar, List<PlaneData> l)
        {
            if (l == null)
            {
                throw new ArgumentNullException();
            }
            var array = l.Select(e => e.cdata).ToArray();
            var array_pinned = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                var array_first_elem = Marshal.UnsafeAddrOfPinnedArrayElement(array, 0);
                var array_last_elem = new IntPtr(array_first_elem.ToInt64() + IntPtr.Size * (array.Length));
                IntPtr cdata;
                easyar_ListOfPlaneData__ctor(array_first_elem, array_last_elem, out cdata);
                return ar.Add(cdata, easyar_ListOfPlaneData__dtor);
            }
            finally
            {
                array_pinned.Free();
            }
        }

        /// <summary>
        /// Same as ListOfTarget_from_c, with each element retained and wrapped as a PlaneData.
        /// </summary>
        public static List<PlaneData> ListOfPlaneData_from_c(AutoRelease ar, IntPtr l)
        {
            if (l == IntPtr.Zero)
            {
                throw new ArgumentNullException();
            }
            ar.Add(l, easyar_ListOfPlaneData__dtor);
            int size = easyar_ListOfPlaneData_size(l);
            var ret = new List<PlaneData>();
            ret.Capacity = size;
            for (int i = 0; i != size; ++i)
            {
                var arg0 = easyar_ListOfPlaneData_at(l, i);
                easyar_PlaneData__retain(arg0, out arg0);
                ret.Add(Object_from_c<PlaneData>(arg0, easyar_PlaneData__typeName));
            }
            return ret;
        }

        /// <summary>
        /// The native optional arrives by value as a has_value flag and a handle; the handle is
        /// touched only when the flag is set.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromOptionalOfBuffer.FunctionDelegate))]
        public static void FunctorOfVoidFromOptionalOfBuffer_func(IntPtr state, Detail.OptionalOfBuffer arg0, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                using (var _ = new AutoRelease())
                {
                    if (arg0.has_value)
                    {
                        // Only a present buffer is retained, and the handle the retain call
                        // returns is written back into the struct's value field before conversion.
                        easyar_Buffer__retain(arg0.value, out arg0.value);
                    }
                    // The lambda turns an empty native optional into Optional<Buffer>.Empty and a
                    // present one into a Buffer wrapper.
                    var sarg0 = map(arg0, p =>
                    {
                        if (!p.has_value)
                        {
                            return Optional<Buffer>.Empty;
                        }
                        // The implicit conversion from Buffer sets OnSome only for a non-null
                        // object, so a null wrapper would also yield an empty Optional.
                        return (Optional<Buffer>)Object_from_c<Buffer>(p.value, easyar_Buffer__typeName);
                    });
                    // Dispose is scheduled only when a Buffer exists; reading Value on an empty
                    // Optional would throw InvalidOperationException.
                    if (sarg0.OnSome)
                    {
                        _.Add(() => sarg0.Value.Dispose());
                    }
                    ((Action<Optional<Buffer>>)(((GCHandle)state).Target))(sarg0);
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromOptionalOfBuffer.DestroyDelegate))]
        public static void FunctorOfVoidFromOptionalOfBuffer_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        /// <summary>
        /// Wraps an Action&lt;Optional&lt;Buffer&gt;&gt; the same way as the other void functors.
        /// </summary>
        public static FunctorOfVoidFromOptionalOfBuffer FunctorOfVoidFromOptionalOfBuffer_to_c(Action<Optional<Buffer>> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromOptionalOfBuffer { _state = (IntPtr)state, _func = FunctorOfVoidFromOptionalOfBuffer_func, _destroy = FunctorOfVoidFromOptionalOfBuffer_destroy };
        }

        /// <summary>
        /// Nothing needs converting or releasing for a bool: the AutoRelease stays empty and its
        /// Dispose runs no deleters.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromBool.FunctionDelegate))]
        public static void FunctorOfVoidFromBool_func(IntPtr state, bool arg0, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                var _ = new AutoRelease();
                try
                {
                    var sarg0 = arg0;
                    ((Action<bool>)(((GCHandle)state).Target))(sarg0);
                }
                finally
                {
                    if (_ != null) { ((IDisposable)_).Dispose(); }
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromBool.DestroyDelegate))]
        public static void FunctorOfVoidFromBool_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        public static FunctorOfVoidFromBool FunctorOfVoidFromBool_to_c(Action<bool> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromBool { _state = (IntPtr)state, _func = FunctorOfVoidFromBool_func, _destroy = FunctorOfVoidFromBool_destroy };
        }

        /// <summary>
        /// The CameraState enum passes straight through, as with the bool callback.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromCameraState.FunctionDelegate))]
        public static void FunctorOfVoidFromCameraState_func(IntPtr state, CameraState arg0, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                var _ = new AutoRelease();
                try
                {
                    var sarg0 = arg0;
                    ((Action<CameraState>)(((GCHandle)state).Target))(sarg0);
                }
                finally
                {
                    if (_ != null) { ((IDisposable)_).Dispose(); }
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromCameraState.DestroyDelegate))]
        public static void FunctorOfVoidFromCameraState_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        public static FunctorOfVoidFromCameraState FunctorOfVoidFromCameraState_to_c(Action<CameraState> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromCameraState { _state = (IntPtr)state, _func = FunctorOfVoidFromCameraState_func, _destroy = FunctorOfVoidFromCameraState_destroy };
        }

        /// <summary>
        /// Same retain, wrap and dispose sequence as the InputFrame callback, written with an
        /// explicit try/finally.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromFeedbackFrame.FunctionDelegate))]
        public static void FunctorOfVoidFromFeedbackFrame_func(IntPtr state, IntPtr arg0, out IntPtr exception)
        {
            exception = IntPtr.Zero;
            try
            {
                var _ = new AutoRelease();
                try
                {
                    easyar_FeedbackFrame__retain(arg0, out arg0);
                    var sarg0 = Object_from_c<FeedbackFrame>(arg0, easyar_FeedbackFrame__typeName);
                    _.Add(() => sarg0.Dispose());
                    ((Action<FeedbackFrame>)(((GCHandle)state).Target))(sarg0);
                }
                finally
                {
                    if (_ != null) { ((IDisposable)_).Dispose(); }
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfVoidFromFeedbackFrame.DestroyDelegate))]
        public static void FunctorOfVoidFromFeedbackFrame_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        public static FunctorOfVoidFromFeedbackFrame FunctorOfVoidFromFeedbackFrame_to_c(Action<FeedbackFrame> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfVoidFromFeedbackFrame { _state = (IntPtr)state, _func = FunctorOfVoidFromFeedbackFrame_func, _destroy = FunctorOfVoidFromFeedbackFrame_destroy };
        }

        /// <summary>
        /// The only functor here that returns a value: native code passes a list of output frames
        /// and gets back the handle of the frame the managed Func picks.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(FunctorOfOutputFrameFromListOfOutputFrame.FunctionDelegate))]
        public static void FunctorOfOutputFrameFromListOfOutputFrame_func(IntPtr state, IntPtr arg0, out IntPtr Return, out IntPtr exception)
        {
            // Return is zeroed first, so a failing call hands back a zero handle together with the
            // exception text.
            Return = default(IntPtr); exception = IntPtr.Zero;
            try
            {
                var _ = new AutoRelease();
                try
                {
                    // The copy call's handle replaces arg0, so the list destructor registered
                    // below applies to that handle.
                    easyar_ListOfOutputFrame_copy(arg0, out arg0);
                    var sarg0 = ListOfOutputFrame_from_c(_, arg0);
                    // Frame wrappers are disposed after the Func returns, newest first, and the
                    // list destructor runs last.
                    sarg0.ForEach(e => _.Add(() => e.Dispose()));
                    // Only the returned frame's cdata crosses back, read before the finally
                    // disposes the list's wrappers; a null return throws NullReferenceException,
                    // which the catch reports as an exception string.
                    var ret = ((Func<List<OutputFrame>, OutputFrame>)(((GCHandle)state).Target))(sarg0).cdata; Return = ret;
                }
                finally
                {
                    if (_ != null) { ((IDisposable)_).Dispose(); }
                }
            }
            catch (Exception e)
            {
                exception = String_to_c_inner(e.ToString());
            }
        }

        [AOT.MonoPInvokeCallback(typeof(FunctorOfOutputFrameFromListOfOutputFrame.DestroyDelegate))]
        public static void FunctorOfOutputFrameFromListOfOutputFrame_destroy(IntPtr _state)
        {
            ((GCHandle)_state).Free();
        }

        /// <summary>
        /// Wraps the Func for native code, with the same GCHandle lifetime as the void functors.
        /// </summary>
        public static FunctorOfOutputFrameFromListOfOutputFrame FunctorOfOutputFrameFromListOfOutputFrame_to_c(Func<List<OutputFrame>, OutputFrame> f)
        {
            if (f == null)
            {
                throw new ArgumentNullException();
            }
            GCHandle state = GCHandle.Alloc(f, GCHandleType.Normal);
            return new FunctorOfOutputFrameFromListOfOutputFrame { _state = (IntPtr)state, _func = FunctorOfOutputFrameFromListOfOutputFrame_func, _destroy = FunctorOfOutputFrameFromListOfOutputFrame_destroy };
        }

    }
}
