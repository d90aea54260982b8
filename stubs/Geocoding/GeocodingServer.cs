// Stand-in for the reverse-geocoding web service (maps.googleapis.com/maps/api/geocode/xml) that
// TestLocationService calls, for the .NET build: a plain in-process server reached through WWW by
// its host name. It answers the XML the caller reads (GeocodeResponse: status, result,
// address_component with short_name and type) with the country code of the nearest centre in its
// own small table, or status ZERO_RESULTS where no centre is within 1500 km (open sea).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Geocoding
{
	public static class GeocodingServer
	{
		public const string Host = "maps.googleapis.com";
		const double MaxDistanceKm = 1500;

		// country code, latitude, longitude; the big countries have a few centres
		static readonly (string code, double lat, double lon)[] centres = {
			("GB", 53.5, -2.0), ("FR", 46.6, 2.4), ("DE", 51.2, 10.4), ("ES", 40.2, -3.7), ("IT", 42.8, 12.6),
			("PL", 52.0, 19.1), ("SE", 62.0, 15.5), ("RU", 55.8, 37.6), ("RU", 61.5, 105.3), ("TR", 39.0, 35.2),
			("US", 39.8, -98.6), ("US", 38.5, -78.0), ("US", 38.0, -119.0), ("CA", 56.1, -106.3), ("CA", 46.8, -73.0),
			("MX", 23.6, -102.6), ("BR", -10.8, -52.9), ("BR", -22.0, -46.0), ("AR", -34.6, -64.0),
			("AU", -25.3, 133.8), ("AU", -32.0, 148.5), ("NZ", -41.0, 174.0),
			("JP", 36.2, 138.3), ("IN", 21.0, 78.9), ("SA", 23.9, 45.1), ("CN", 35.9, 104.2), ("CN", 30.5, 117.5),
			("NG", 9.1, 8.7), ("EG", 26.8, 30.8), ("KE", 0.0, 37.9), ("ZA", -30.6, 22.9)
		};

		public static void Register()
		{
			WWW.AddServer(Host, Answer);
		}

		static byte[] Answer(string url, byte[] postBody)
		{
			var uri = new Uri(url);
			if (uri.AbsolutePath != "/maps/api/geocode/xml")
				return null;
			string status = "INVALID_REQUEST", code = null;
			double lat, lon;
			if (TryParseLatLng(uri.Query, out lat, out lon)) {
				status = "ZERO_RESULTS";
				double best = MaxDistanceKm;
				foreach (var c in centres) {
					double d = DistanceKm(lat, lon, c.lat, c.lon);
					if (d <= best) {
						best = d;
						code = c.code;
						status = "OK";
					}
				}
			}
			var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<GeocodeResponse>\n <status>" + status + "</status>\n");
			if (code != null)
				xml.Append(" <result>\n  <type>country</type>\n  <type>political</type>\n  <formatted_address>" + code + "</formatted_address>\n"
					+ "  <address_component>\n   <long_name>" + code + "</long_name>\n   <short_name>" + code + "</short_name>\n"
					+ "   <type>country</type>\n   <type>political</type>\n  </address_component>\n </result>\n");
			xml.Append("</GeocodeResponse>\n");
			return Encoding.UTF8.GetBytes(xml.ToString());
		}

		static bool TryParseLatLng(string query, out double lat, out double lon)
		{
			lat = lon = 0;
			foreach (string pair in query.TrimStart('?').Split('&')) {
				if (!pair.StartsWith("latlng="))
					continue;
				string[] parts = Uri.UnescapeDataString(pair.Substring(7)).Split(',');
				return parts.Length == 2
					&& double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
					&& double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon)
					&& Math.Abs(lat) <= 90 && Math.Abs(lon) <= 180;
			}
			return false;
		}

		// great-circle distance
		static double DistanceKm(double lat1, double lon1, double lat2, double lon2)
		{
			const double rad = Math.PI / 180;
			double dLat = (lat2 - lat1) * rad, dLon = (lon2 - lon1) * rad;
			double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
				+ Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
			return 2 * 6371 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
		}
	}
}
