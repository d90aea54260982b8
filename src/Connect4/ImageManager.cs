/*
 * Keeps one persistent ImageManager whose coroutines serve static helpers that move images between
 * GameSparks, the web and local disk. Uploads first ask GameSparks for an upload URL and then post
 * the texture's PNG bytes as a form. Downloads turn an upload id or short code into a URL, fetch
 * it with WWW, build a sprite and cache it in a static dictionary keyed by that id, short code or
 * file name. Every static method that starts a coroutine goes through the instance set in Awake,
 * so an ImageManager must already exist when they run. Results come back through optional
 * callbacks, with null meaning failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using System;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

namespace Connect4
{
	public class ImageManager : MonoBehaviour
	{
		/// <summary>
		/// The first ImageManager to wake; any later copy destroys itself, so coroutines always run
		/// on this one.
		/// </summary>
		private static ImageManager instance; 
		/// <summary>
		/// One cache shared by upload ids, short codes and local file names, so the three kinds of
		/// key share one namespace. Nothing in this class removes entries.
		/// </summary>
		public static Dictionary<string, Sprite> downloadedImages = new Dictionary<string, Sprite>();

		void Awake()
		{
			if (instance != null)
			{
				// DestroyImmediate removes the duplicate at once, so it never reaches Start and
				// registers no second upload listener.
				DestroyImmediate(gameObject);
				return;
			}

			instance = this;
			DontDestroyOnLoad(this);
		}

		IEnumerator Start()
		{
			// Polls once per frame until GameSparks reports authentication, and only then
			// registers the listener.
			while (!GameSparksManager.authenticated)
				yield return null;
			
			// Only logs the id from each upload-complete message; the UploadImage callback gets
			// the HTTP response text instead.
			UploadCompleteMessage.Listener += (gsMessage) =>
			{
				Debug.Log("UploadID: " + gsMessage.BaseData.GetString("uploadId"));
			};
		}

		// Uploads a picture to GameSparks
		public static void UploadImage(Texture2D tex, Action<string> callback = null)
		{
			new GetUploadUrlRequest().Send((response) =>
			{
				// with no upload address there is nothing to upload to
				if (response.HasErrors)
				{
					if (callback != null)
						callback(null);
					return;
				}
	            // The static method borrows the singleton to run the coroutine, since coroutines
	            // need a MonoBehaviour.
	            instance.StartCoroutine(instance._uploadImage(response.Url, tex, callback));
			});
		}

	    IEnumerator _uploadImage(string uploadUrl, Texture2D tex, Action<string> callback)
		{
	        var bytes = tex.EncodeToPNG();

	        var form = new WWWForm();

	        form.AddField("somefield", "somedata");
	        // The part is named after tex.name and sent as PNG.
	        form.AddBinaryData("file", bytes, tex.name, "image/png");

	        var w = new WWW(uploadUrl, form);
	        yield return w;

	        if (w.error != null) {
	            Debug.Log(w.error);
	        } else {
	            Debug.Log(w.text);
	        }

			// The callback gets the response text, or null when the upload failed.
			if  (callback != null)
				callback(w.error != null ? null : w.text);
	    }

		public static void DownloadAFile(string imageId, Image targetImage)
		{
			DownloadAFile(imageId, targetImage, null);
		}

		public static void DownloadAFile(string imageId, Action<Sprite> callback)
		{
			DownloadAFile(imageId, null, callback);
		}

		public static void GetDownloadableImage(string shortCode, Action<Sprite> callback = null)
		{
			new GetDownloadableRequest().SetShortCode(shortCode)
				.Send((response) =>
			{
				if (response.HasErrors)
				{
					if (callback != null)
						callback(null);
					return;
				}
				
	            instance.StartCoroutine(instance.DownloadImage(response.Url, null, (spr) =>
				{
					if (callback != null)
						callback(spr);
				}, shortCode));
			});
		}

		public static void GetDownloadableImage(string shortCode, Image targetImage, Rect defaultRect, Action<Sprite> callback = null)
		{
			new GetDownloadableRequest().SetShortCode(shortCode)
				.Send((response) =>
				{
					if (response.HasErrors)
					{
						if (callback != null)
							callback(null);
						return;
					}
					
					// The sprite is already on targetImage here, so scaling only resizes the
					// RectTransform to fit defaultRect.
					instance.StartCoroutine(instance.DownloadImage(response.Url, targetImage, (spr) =>
					{
						if (spr != null)
							ScaleImageSize(spr.texture, defaultRect, targetImage);
						if (callback != null)
							callback(spr);
					}, shortCode));
				});
		}

		// Downloads a picture from GameSparks
		public static void DownloadAFileScaled(string imageId, Image targetImage, Rect defaultRect, Action<Sprite> callback = null)
		{
			DownloadAFile(imageId, targetImage, (spr) =>
			{
				if (spr != null)
					ScaleImageSize(spr.texture, defaultRect, targetImage);
				if (callback != null)
					callback(spr);
			});
		}

		// Downloads a picture from GameSparks
		public static void DownloadAFile(string imageId, Image targetImage, Action<Sprite> callback)
		{
			Sprite spr;
			// A cache hit answers synchronously, so the callback runs before this method returns.
			if (downloadedImages.TryGetValue(imageId, out spr))
			{
				Debug.Log(spr);
				if (targetImage != null)
					targetImage.sprite = spr;
				
				if (callback != null)
					callback(spr);
			}
			else
			{
				new GetUploadedRequest().SetUploadId(imageId).Send((response) =>
				{
					// Failure is judged by a missing Url rather than by HasErrors.
					if (response.Url == null)
					{
						Debug.Log("Image not found.");
						if (callback != null)
							callback(null);
						return;
					}

					instance.StartCoroutine(instance.DownloadImage(response.Url, targetImage, callback, imageId));
				});
			}
		}

		public IEnumerator DownloadImage(string downloadUrl, Image targetImage, Action<Sprite> callback, string imageId)
		{
			WWW www = new WWW(downloadUrl);
			yield return www;

			if (!String.IsNullOrEmpty(www.error))
			{
				if (callback != null)
					callback(null);
				yield break;
			}

			// A 1x1 texture is enough because LoadImageIntoTexture resizes it to the downloaded
			// image.
			Texture2D downloadedImage = new Texture2D(1, 1);
			www.LoadImageIntoTexture(downloadedImage);
			// The sprite covers the whole texture, with its pivot in the centre.
			var spr = Sprite.Create(downloadedImage, new Rect(Vector2.zero, new Vector2(downloadedImage.width, downloadedImage.height)), new Vector2(0.5f, 0.5f));
			// Keeps the sprite alive across scene loads, matching the static cache that holds it.
			DontDestroyOnLoad(spr);
			// Two downloads of the same key can overlap; the first to finish is cached, and the
			// later sprite still reaches its caller but is not stored.
			if (!downloadedImages.ContainsKey(imageId))
				downloadedImages.Add(imageId, spr);
			
			if (targetImage != null)
				targetImage.sprite = spr;

			if (callback != null)
				callback(spr);
	    }

		public static void ScaleImageSize(Texture2D texture, Rect defaultRect, Image image)
		{
			// Get largest side
			float scale = texture.width >= texture.height ? defaultRect.width / texture.width : defaultRect.height / texture.height;

			image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, texture.width * scale);
			image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, texture.height * scale);
		}

		// Saves the texture to a file
		public static void SaveImage(Texture2D tex, string fileName)
		{
			var bytes = tex.EncodeToPNG();
			// Writes to persistentDataPath, the folder LoadImage and LoadImageNoCache read from.
			System.IO.File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), bytes);
		}

		// Loads an image from a file
		public static void LoadImage(string fileName, Action<Sprite> callback)
		{
			if (downloadedImages.ContainsKey(fileName))
			{
				callback(downloadedImages[fileName]);
				return;
			}

			instance.StartCoroutine(instance.DownloadImage(Path.Combine("file:///" + Application.persistentDataPath, fileName), null, (spr) =>
				{
					if (callback != null)
						callback(spr);
				}, fileName));
		}
		
		// Loads an image from a file (useful for when images can change) 
		public static void LoadImageNoCache(string fileName, Action<Sprite> callback)
		{
			// Skips the cache lookup, but DownloadImage still adds the key only when absent, so an
			// entry already stored is not replaced.
			instance.StartCoroutine(instance.DownloadImage(Path.Combine("file:///" + Application.persistentDataPath, fileName), null, (spr) =>
				{
					if (callback != null)
						callback(spr);
				}, fileName));
		}
	}
}
