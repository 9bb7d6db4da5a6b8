using UnityEngine;

/// <summary>
/// The level's songs, beside the AudioSource on "Sounds".
/// </summary>
public class ChangeMusic : MonoBehaviour
{
	public AudioClip[] songs;
	
	/// <summary>
	/// Switches the AudioSource to the song after the one it has, after the last the first again,
	/// and plays it.
	/// </summary>
	public void NextSong()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		audioSource.clip = songs[(System.Array.IndexOf(songs, audioSource.clip) + 1) % songs.Length];
		audioSource.Play();
	}
}
