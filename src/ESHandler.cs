/*
 * Wraps ES2 save, load and existence checks; with useEncrypt set, Save and Load append encryption
 * parameters from the singleton instance to the path.
 */
using UnityEngine;

/// <summary>
/// 파일 입출력
/// </summary>
public class ESHandler : SingletonComponent<ESHandler>
{
	public string pw;
	public bool useEncrypt = false;

    #region 주요함수
    public static bool Exists(string path) => ES2.Exists(path);

    public static void Save<T>(T data, string path)
    {
		string id = GetId(path);
		ES2.Save<T>(data, id);
    }

    public static T Load<T>(string path)
    {
		string id = GetId(path);
		return ES2.Load<T>(id);
    }

	/// <summary>
	/// Example: path "save.txt" with pw "k" becomes "save.txt?encrypt=true&amp;password=k".
	/// </summary>
	private static string GetId(string path)
	{
		string id = path;

		if (instance.useEncrypt)
			id += ("?encrypt=true&password=" + instance.pw);

		return id;
	}
	#endregion
}
