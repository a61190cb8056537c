/// <summary>
/// One entry of AudioManeger's sound list; nothing reads an entry yet, so it has no members.
/// </summary>
[System.Serializable]
public class Sound
{
}
