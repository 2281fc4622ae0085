/*
 * Saved progress for one song by id: best stars, best score and a claimed flag; the constructor
 * takes star before score.
 */
using UnityEngine;
using System;

/// <summary>
/// Class player song
/// </summary>
[System.Serializable]
public class PlayerSongModel
{
	public string id;
	public int star;
	public int score;
	public bool is_claimed;

	public PlayerSongModel() {}

	public PlayerSongModel(string _id, int _star, int _score)
	{
		this.id = _id;
		this.score = _score;
		this.star = _star;
	}
}
