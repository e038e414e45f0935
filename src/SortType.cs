/// <summary>
/// Shop sort order. Sent to the server by name, and (int) indexes GrobalVariable.ObjCategoryContent,
/// so the values run 0..6 without gaps. _H is high first, _L low first.
/// </summary>
public enum SortType
{
    Default,
    Difficult_H,
    Difficult_L,
    Hot_H,
    Hot_L,
    Price_H,
    Price_L
}
