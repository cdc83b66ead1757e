/*
 * Wires a NoteController's toolbar events to a PencilDrawing built on the given Image, so that
 * opening, closing, undo, redo, colour and size commands become calls on the drawing layer. The
 * constructor subscribes to every handler, and both Dispose and the finalizer run DisposeAction to
 * remove them again. Opening the brush or the arrow lets the overlay Image receive pointer events.
 * Closing the brush or eraser turns that off. Once DisposeAction has run, pencilDraw is null and
 * must not be used.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SELBETO
{
    public class Painter : System.IDisposable
    {
        /// <summary>
        /// Shared singleton that raises the toolbar events; it is read once at construction.
        /// </summary>
        private NoteController noteContorller;

        private PencilDrawing pencilDraw;

        public Painter(object _object)
        {
            noteContorller = NoteController.Instance;

            // The argument must be a UnityEngine.UI.Image, because "as" hands PencilDrawing null
            // for any other type and its constructor uses the image at once.
            pencilDraw = new PencilDrawing(_object as Image);

            InitAction();
        }
        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~Painter()
        {
            Debug.Log("析构绘画");

            DisposeAction();
            
            this.pencilDraw = null;
        }

        public void Dispose()
        {
            Debug.Log("[mei] [Painter] 析构");
            DisposeAction();
            // Called after the unsubscription, so the finalizer cannot repeat DisposeAction on an
            // object already torn down.
            System.GC.SuppressFinalize(this);
        }

        private void InitAction()
        {
            noteContorller.OnOpenBrush += StartPencil;
            noteContorller.OnOpenEraser += StartEraser;
            noteContorller.OnCloseBrush += ClosePencilOrEraser;
            noteContorller.OnCloseEraser += ClosePencilOrEraser;
            noteContorller.OnOpenArrow += OnOpenArrow;
            noteContorller.OnCloseArrow += OnCloseArrow;
            noteContorller.OnUndo += OnUndo;
            noteContorller.OnRedo += OnRedo;
            noteContorller.OnSetBrushColor += OnSetPencilColor;
            noteContorller.OnSetBrushSize += OnSetPencilSize;
            // Each += here is paired with a -= in DisposeAction; a handler added here without its
            // removal there would keep this Painter reachable from the singleton.
            noteContorller.OnClose += OnClose;
        }

        private void OnClose()
        {
            //调用Clear
            pencilDraw.Clear();
        }

        private void DisposeAction()
        {
            noteContorller.OnOpenBrush -= StartPencil;
            noteContorller.OnOpenEraser -= StartEraser;
            noteContorller.OnCloseBrush -= ClosePencilOrEraser;
            noteContorller.OnCloseEraser -= ClosePencilOrEraser;
            noteContorller.OnOpenArrow -= OnOpenArrow;
            noteContorller.OnCloseArrow -= OnCloseArrow;
            noteContorller.OnUndo -= OnUndo;
            noteContorller.OnRedo -= OnRedo;
            noteContorller.OnSetBrushColor -= OnSetPencilColor;
            noteContorller.OnSetBrushSize -= OnSetPencilSize;
            noteContorller.OnClose -= OnClose;

            // Turns off raycasts on the overlay while pencilDraw is still set, before the
            // reference is dropped on the next line.
            OnDisposePencilDraw();

            pencilDraw = null;

            noteContorller.OnClose -= OnClose;
        }

        private void StartPencil()
        {
            pencilDraw.OnSetPencilOrEraserActive(true);
        }

        private void StartEraser()
        {
        }

        /// <summary>
        /// 打开箭头
        /// </summary>
        private void OnOpenArrow()
        {
            // Arrow drawing needs the overlay to take input too, so raycasts are enabled before
            // switching the line manager into arrow mode.
            pencilDraw.OnSetPencilOrEraserActive(true);
            pencilDraw.OnSetArrowOrPencil(true);
        }

        /// <summary>
        /// 关闭箭头
        /// </summary>
        private void OnCloseArrow()
        {
            // Only leaves arrow mode; the overlay keeps receiving input until a brush or eraser
            // close event turns raycasts off.
            pencilDraw.OnSetArrowOrPencil(false);
        }

        private void ClosePencilOrEraser()
        {
            pencilDraw.OnSetPencilOrEraserActive(false);
        }

        private void OnSetPencilColor(object _data)
        {
            // The payload must be a boxed Color; any other type makes the unboxing cast throw
            // InvalidCastException.
            pencilDraw.OnSetColor((Color)_data);
        }

        private void OnSetPencilSize(float size)
        {
            // The toolbar size is scaled by 20 into line width, so 0.5 becomes 10; the new width
            // applies only to lines created after this call.
            pencilDraw.OnSetSize(size * 20);
        }

        private void OnUndo()
        {
            pencilDraw.OnUndo();
        }

        private void OnRedo()
        {
            pencilDraw.OnRedo();
        }

        private void OnDisposePencilDraw()
        {
            ClosePencilOrEraser();
        }
    }
}
