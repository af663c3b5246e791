using System;
using UnityEngine;

/// <summary> A manager for the game log. </summary>
public class LogManager : MonoBehaviour
{
    public string m_log_filename = "log.txt";

    #region MonoBehaviours

    void Start()
    {
        // On a first run the file is absent and nothing is loaded.
        if ( ES2.Exists( m_log_filename ) )
        {
            LoadAllLog();
        }

        DontDestroyOnLoad( gameObject );
    }

	#endregion // MonoBehaviours

    private void LoadAllLog()
    {
        // Entries are stored under numeric tags 0 to LogCount-1.
        int LogCount = ES2.Load<int>( m_log_filename + "?tag=LogCount" );
        for ( int i = 0; i < LogCount; ++i )
        {
            LoadLog( i );
        }
    }

    private void OnApplicationQuit()
    {
        SaveAllLog();
    }

    /// <summary> Saves all the game log to the ES2 file. </summary>
    public void SaveAllLog()
    {
        // Log Count
        if ( Memory.Instance.GameLog.Count  > 500 )
        {
            // LoadAllLog reads only tags below this count, so at most 500 entries come back on the
            // next start.
            ES2.Save( 500, m_log_filename + "?tag=LogCount" );
        }
        else
        {
            ES2.Save( Memory.Instance.GameLog.Count, m_log_filename + "?tag=LogCount" );
        }

        for ( int i = 0; i < Memory.Instance.GameLog.Count; ++i )
        {
            SaveLog( Memory.Instance.GameLog[i], i );
        }
    }

    /// <summary> Loads a log from the es2 file. </summary>
	private void LoadLog( int a_tag )
    {
        // Appends in tag order, so entry i returns to index i, matching the index SaveAllLog used
        // as its tag.
        Memory.Instance.GameLog.Add( ES2.Load<string>( m_log_filename + "?tag=" + a_tag ) );
    }

    /// <summary> Saves a log to the es2 file. </summary>
    private void SaveLog( string a_log, int tag )
    {
        ES2.Save( a_log, m_log_filename + "?tag=" + tag );
    }
}
