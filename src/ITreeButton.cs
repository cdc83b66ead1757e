/*
 * Tree button contract: an integer index, setup from model data and a menu view, and clearing.
 */
using SELBETO.Anatomy;

public interface ITreeButton
{
    int Index
    {
        get;
        set;
    }

    void OnInit(IModeData _tmdb, TreeMenuView _menuView);

    void OnClear();
}
