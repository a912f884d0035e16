using System;
using System.IO;
using System.Text;
/// <summary>
/// Process-wide holder for the game server address read from the bundled config file.
/// </summary>
public class ServerIPConfig
{
    public string ServerIP;

    private static ServerIPConfig m_instance;
    /// <summary>
    /// Lazily created on first access with no locking, so first use is expected from a single
    /// thread.
    /// </summary>
    public static ServerIPConfig Instance {
        get {
            if (m_instance == null) {
                m_instance = new ServerIPConfig();
            }
            return m_instance;
        }
    }

    private ServerIPConfig()
    {
    }

    /// <summary>
    /// Must run before ServerIP is read; until then it is null. Throws if the file is absent rather
    /// than leaving a default address.
    /// </summary>
    public void LoadConfig()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Load SERVER IP");

        string path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Config/ServerIP.txt");
        if (!File.Exists(path)) {
            throw new Exception("ServerIP.txt does not exist");
        }
        
        // Decoded as GB2312, which needs that code page to be available at runtime; a trailing
        // newline or spaces are not part of the address.
        ServerIP = File.ReadAllText(path, Encoding.GetEncoding("gb2312")).Trim();

        Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("serverip {0}", ServerIP));
    }
}
