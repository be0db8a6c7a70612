/*
 * Encodes a texture to JPEG at quality 80 across frames, then sends the bytes to SocialTask as the
 * new profile picture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class DnPropertyFrame : MonoBehaviour
{
    void Start()
    {

    }

    void OnDestroy()
    {

    }

    public void RequestChangeProfileImage(Texture2D texture)
	{
		StartCoroutine(EncodeImage(texture));
	}

	protected IEnumerator EncodeImage(Texture2D texture)
	{
		JPGEncoder encoder = new JPGEncoder(texture, 80f);

		// Yields one frame per pass until the encoder reports done.
		while (!encoder.isDone)
		{
			yield return null;
		}

		if (encoder.isDone)
			Task<SocialTask>.Instance.RequestChangeProfilePicture(encoder.GetBytes(), null);
	}

	public void OnChangeProfileImage(string imageName, Texture2D texture)
	{
		RequestChangeProfileImage(texture);
	}
}
