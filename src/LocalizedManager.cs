/*
 * Holds the current language; SetLanguage changes it and refreshes every LocalizedNode, hidden ones too.
 */
public class LocalizedManager : Singleton<LocalizedManager>
{
    public static Language language;

    public void SetLanguage(Language lang)
    {
        language = lang;
        foreach (var node in FindObjectsOfType<LocalizedNode>(true))
        {
            node.Refresh();
        }
    }
}
