/*
 * Finds the device's country code. It needs GPS to be present and enabled, uses the last known
 * location or waits for one update while a progress dialog runs, then reverse-geocodes the
 * coordinates through an XML geocoding web API. The callback gets the short name of the first
 * address component typed country, or "Error" on any failure.
 */
using UnityEngine;
using System.Collections;

using DeadMosquito.AndroidGoodies;

using System;
using System.Globalization;

using System.Xml;

using Connect4;

public class TestLocationService : MonoBehaviour
{
	[SerializeField]
	private LocationDetectionProgressDialog progDlg;

	public void GetCountryCode(Action<string> callback)
	{
		StartCoroutine(_GetCountryCode(callback));
	}

	IEnumerator _GetCountryCode(Action<string> callback)
	{
		// Waits one frame before doing any work.
		yield return null;
		AndroidDebug.Log("Device Has GPS: " + AGGPS.DeviceHasGPS() + "\n" +
			"Is GPS Enabled: " + AGGPS.IsGPSEnabled() + "\n" +
			"Last Known GPS Location: " + AGGPS.GetLastKnownGPSLocation());

		// If there is no GPS or it's disabled, can't do anything
		if (!AGGPS.DeviceHasGPS() || !AGGPS.IsGPSEnabled())
		{
			callback("Error");
			yield break;
		}

		AGGPS.Location location = AGGPS.GetLastKnownGPSLocation();

		// If location is null request location updates
		if (location == null)
		{
			AndroidDebug.Log("Starting location tracking...");

			bool checkingLocation = true;
			// The first update stops tracking and reads the last known location again, ending the
			// wait.
			AGGPS.RequestLocationUpdates(200, 0.01f, (response) => {
				AGGPS.RemoveUpdates();
				location = AGGPS.GetLastKnownGPSLocation();
				checkingLocation = false;
			});

			// Closing the dialog also ends the wait, leaving location null, so the callback gets
			// "Error".
			progDlg.Show(() => {
				AGGPS.RemoveUpdates();
				progDlg.Hide();
				checkingLocation = false;
			});

			while (checkingLocation)
				yield return null;
		}

		if (location == null)
		{
			callback("Error");
			yield break;
		}

		float latitude = (float)location.Latitude;
		float longitude = (float)location.Longitude;

		// Do a reverse lookup with Google to convert lat/lon to a country code
		WWW www = new WWW("https://maps.googleapis.com/maps/api/geocode/xml?latlng="
			+ latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture) + "&sensor=true");
		yield return www;

		if (www.error != null)
		{
			if (progDlg.gameObject.activeSelf)
				progDlg.Hide();

			callback("Error");
			yield break;
		}
		// Parse the response for the correct data
		XmlDocument reverseGeocodeResult = new XmlDocument();
		// With no resolver, loading the XML fetches no external resources.
		reverseGeocodeResult.XmlResolver = null;
		reverseGeocodeResult.LoadXml(www.text);

		if (reverseGeocodeResult.GetElementsByTagName("status").Item(0)
			.ChildNodes.Item(0).Value != "OK")
		{
			if (progDlg.gameObject.activeSelf)
				progDlg.Hide();

			callback("Error");
			yield break;
		}

		string countryCode = null;
		bool countryFound = false;

		// Only the first result is read.
		foreach (XmlNode node in
			reverseGeocodeResult.GetElementsByTagName("result").Item(0).ChildNodes)
		{
			if (node.Name == "address_component")
			{
				foreach (XmlNode subNode in node.ChildNodes)
				{
					if (subNode.Name == "short_name")
					{
						countryCode = subNode.FirstChild.Value;
					}
					if (subNode.Name == "type" && subNode.FirstChild.Value == "country")
					{
						countryFound = true;
					}
				}

				// The short name kept is the one inside the component that carries the country
				// type.
				if (countryFound)
				{
					break;
				}
			}
		}

		if (countryFound && countryCode != null)
		{
			if (progDlg.gameObject.activeSelf)
				progDlg.Success();

			callback(countryCode);
		}
		else
		{
			if (progDlg.gameObject.activeSelf)
				progDlg.Hide();

			callback("Error");
		}
	}
}
