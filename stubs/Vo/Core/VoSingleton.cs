// Stand-in for the maker's framework Vo (not published): VoSingleton<T>, a scene component reached through the
// static I (global namespace, as the game's files reach it without a using). Awake makes this instance the I.
using Vo;

public class VoSingleton<T> : VoBehaviour where T : VoSingleton<T>
{
    public static T I { get; private set; }

    public virtual void Awake()
    {
        I = (T)this;
    }
}
