/*
 * Holds the current language; SetLanguage changes it and refreshes every active LocalizedNode.
 */
public class LocalizedManager : Singleton<LocalizedManager>
{
    public static Language language;

    public void SetLanguage(Language lang)
    {
        language = lang;
        foreach (var node in FindObjectsOfType<LocalizedNode>())
        {
            node.Refresh();
        }
    }
}
