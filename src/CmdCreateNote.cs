/*
 * Command that, on Excute, loads the note panel prefab, attaches a NotePanel, adds it to the
 * NoteController's note list and places it under the given parent at the given anchored position;
 * Undo disposes that note.
 */
using UnityEngine;


public class CmdCreateNote : SELBETO.ControlBaseCommand
{
    Transform parent;
    Vector3 position;
    SELBETO.InoteInfo note;
    GameObject panel;
    string panelPath = "Expand/LocalResources/UI/Prefab/Event/NotePanel";
    public CmdCreateNote(Transform _parent, Vector3 _pos)
    {
        parent = _parent;
        position = _pos;
    }

    public override void Excute()
    {
        panel = SELBETO.SimpleContext.Get<SELBETO.IResLoad>().LoadGameObject(panelPath);
        note = panel.AddComponent<SELBETO.NotePanel>();
        SELBETO.NoteController.Instance.noteList.Add(note);
        panel.transform.SetParent(parent);
        panel.transform.localScale = Vector3.one;
        (panel.transform as RectTransform).anchoredPosition = position;
    }

    public override void Undo()
    {
        // Undo relies on Excute having run first, since note is only assigned there.
        note.Dispose();
    }
}
