using UnityEngine;

[System.Serializable]
public class MusicInfo
{
    /// <summary> 난이도 </summary>
    public int Level;
    /// <summary> 표시될 노래 제목 </summary>
    public string Name;
    /// <summary> 저작자 표시 </summary>
    public string credit;
    /// <summary> [개인적용] 유튜브에서 음악 검색할 때 사용. </summary>
    public string YoutubeURL;
    /// <summary> 분화구 정보 </summary>
    public BigPoint[] bigPoint;
    /// <summary> 노래 파일 </summary>
    public AudioClip audioFile;
    /// <summary> 노트 정보 파일 </summary>
    public TextAsset txtFile;
}
