/// <summary>
/// Holds an item's index, nickname and duration, set once through the constructor.
/// </summary>
public class BonusItem
{
    public int index;
    public string nickname;
    public float duration;

    public BonusItem(int index, string nickname, float duration)
    {
        this.index = index;
        this.nickname = nickname;
        this.duration = duration;
    }
}
