/// <summary>
/// The carousel panel that picks a random unlocked skin.
/// </summary>
public class BallPanelRandom : BallPanel
{
    public static BallPanelRandom instance;

    void Awake()
    {
        instance = this;
    }
}
