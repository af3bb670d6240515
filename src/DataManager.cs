using UnityEngine;

/// <summary>
/// Shared game data; RubyEvent records the ruby-event notices whose reward was taken.
/// </summary>
public class DataManager
{
    public static DataManager sharedManager = new DataManager();

    public RubyEventData RubyEvent = new RubyEventData();

    /// <summary>
    /// The received titles are kept one a line in PlayerPrefs "RubyEventReceived".
    /// </summary>
    public class RubyEventData
    {
        private const string KEY = "RubyEventReceived";

        public void SetReceived(string title)
        {
            string received = PlayerPrefs.GetString(KEY, string.Empty);
            foreach (string line in received.Split('\n'))
            {
                if (line == title)
                {
                    return;
                }
            }
            PlayerPrefs.SetString(KEY, received == string.Empty ? title : received + "\n" + title);
            PlayerPrefs.Save();
        }
    }
}
