// Stand-in for Android Goodies' GPS access (DeadMosquito.AndroidGoodies.AGGPS), for the .NET build:
// a plain device that has GPS, enabled, whose location is the setting GPS_LOCATION ("lat,lon",
// read on each call). With no setting there is no last-known location and a requested update
// never comes; with one, a requested update comes on the next frame (Engine.Ticked).
using System;
using System.Globalization;
using UnityEngine;

namespace DeadMosquito.AndroidGoodies
{
	public static class AGGPS
	{
		public class Location
		{
			public double Latitude { get; private set; }
			public double Longitude { get; private set; }

			public Location(double latitude, double longitude)
			{
				Latitude = latitude;
				Longitude = longitude;
			}

			public override string ToString()
			{
				return string.Format(CultureInfo.InvariantCulture, "Location[{0}, {1}]", Latitude, Longitude);
			}
		}

		static Action<Location> listener;
		static bool ticking;

		public static bool DeviceHasGPS()
		{
			return true;
		}

		public static bool IsGPSEnabled()
		{
			return true;
		}

		public static Location GetLastKnownGPSLocation()
		{
			string setting = Environment.GetEnvironmentVariable("GPS_LOCATION");
			if (string.IsNullOrEmpty(setting))
				return null;
			string[] parts = setting.Split(',');
			double lat, lon;
			if (parts.Length != 2
				|| !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
				|| !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lon))
				return null;
			return new Location(lat, lon);
		}

		public static void RequestLocationUpdates(long minTimeInMillis, float minDistanceInMetres, Action<Location> onLocationChanged)
		{
			listener = onLocationChanged;
			if (!ticking) {
				ticking = true;
				Engine.Ticked += tick;
			}
		}

		public static void RemoveUpdates()
		{
			listener = null;
		}

		static void tick(float deltaTime)
		{
			var location = GetLastKnownGPSLocation();
			if (listener != null && location != null)
				listener(location);
		}
	}
}
