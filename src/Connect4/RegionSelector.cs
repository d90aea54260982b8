using System;
using System.Collections.Generic;
using System.Collections;
using GameSparks.Core;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;

namespace Connect4{
/// <summary>
/// Maps country codes to server managers, picks the region at startup, and offers a dialog to
/// choose one by hand.
/// </summary>
public class RegionSelector : MonoBehaviour
{
	public static RegionSelector instance;
	[SerializeField]
	bool developmentMode = true;
	RegionRadioButton[] radioButtons;
	Button okayButton;

	[SerializeField]
	GameSparksManager initialManager;
	[SerializeField]
	GameSparksManager developmentManager;
	[SerializeField]
	MessageBox messageBox;

	Action closedCallback;
	RegionRadioButton selectedButtonWhenShown;
	Dictionary<string, GameSparksManager> locations = new Dictionary<string, GameSparksManager>();

	/// <summary>
	/// Returns the first switched-on button, or null when none is on.
	/// </summary>
	RegionRadioButton selectedButton
	{
		get
		{
			foreach(var item in instance.radioButtons)
			{
				if(item.isOn)
					return item;
			}
			return null;
		}
	}

	RegionRadioButton selectedRadioButton
	{
		get
		{
			foreach(var item in instance.radioButtons)
			{
				if(item.isOn)
					return item;
			}
			return null;
		}
	}

	void Awake()
	{
		instance = this;
		// Inactive children are included so that every region button is found even while the
		// dialog is hidden.
		radioButtons = GetComponentsInChildren <RegionRadioButton>(true);
		okayButton = transform.FindAnyChild<Button>("OkButton");
		// The manager switch is registered before the hide listener, so it starts before the
		// dialog closes.
		okayButton.onClick.AddListener(SetGsManagerFromDialog);
		okayButton.onClick.AddListener(
			delegate
			{
				GetComponentInChildren<TweenDialogFader>(true).HideDialog(closedCallback);
			}
		);

		//assemble dictionary of country codes to GameSparks managers
		AddRegions(
			"AL\n" 	+ 	//Albania Europe 41.153332 20.16833 
			"AD\n" 	+ 	//Andorra Europe 42.546245 1.601554 
			"AT\n" 	+ 	//Austria Europe 47.516231 14.550072 
			"BY\n" 	+ 	//Belarus Europe 53.709807 27.953389 
			"BE\n" 	+ 	//Belgium Europe 50.503887 4.469936 
			"BA\n" 	+ 	//Bosnia-Herzegovina Europe 43.915886 17.679076 
			"BG\n" 	+ 	//Bulgaria Europe 42.733883 25.48583 
			"HR\n" 	+ 	//Croatia Europe 45.1 15.2 
			"CY\n" 	+ 	//Cyprus Europe 35.126413 33.429859 
			"CZ\n" 	+ 	//Czech Republic Europe 49.817492 15.472962 
			"DK\n" 	+ 	//Denmark Europe 56.26392 9.501785 
			"EE\n" 	+ 	//Estonia Europe 58.595272 25.013607 
			"FO\n" 	+ 	//Faroe Islands Europe 61.89202 -6.911806 
			"FI\n" 	+ 	//Finland Europe 61.92411 25.748151 
			"FR\n" 	+ 	//France Europe 46.227638 2.213749 
			"DE\n" 	+ 	//Germany Europe 51.165691 10.451526 
			"GI\n" 	+ 	//Gibraltar Europe 36.137741 -5.345374 
			"GR\n" 	+ 	//Greece Europe 39.074208 21.824312 
			"HU\n" 	+ 	//Hungary Europe 47.162494 19.503304 
			"IS\n" 	+ 	//Iceland Europe 64.963051 -19.020835 
			"IE\n" 	+ 	//Ireland Europe 53.41291 -8.24389 
			"IM\n" 	+ 	//Isle of Man Europe 54.236107 -4.548056 
			"IT\n" 	+ 	//Italy Europe 41.87194 12.56738 
			"RS\n" 	+ 	//Serbia Europe
			"LV\n" 	+ 	//Latvia Europe 56.879635 24.603189 
			"LI\n" 	+ 	//Liechtenstein Europe 47.166 9.555373 
			"LT\n" 	+ 	//Lithuania Europe 55.169438 23.881275 
			"LU\n" 	+ 	//Luxembourg Europe 49.815273 6.129583 
			"MK\n" 	+ 	//Macedonia Europe 41.608635 21.745275 
			"MT\n" 	+ 	//Malta Europe 35.937496 14.375416 
			"MD\n" 	+ 	//Moldova Europe 47.411631 28.369885 
			"MC\n" 	+ 	//Monaco Europe 43.738418 7.424616 
			"ME\n" 	+  	//Montenegro Europe 42.708678 19.37439 Europe
			"NL\n" 	+	//Netherlands Europe 52.132633 5.291266 Europe
			"NO\n" 	+	//Norway Europe 60.472024 8.468946
			"PL\n" 	+	//Poland Europe 51.919438 19.145136
			"PT\n" 	+	//Portugal Europe 39.399872 -8.224454
			"RO\n" 	+	//Romania Europe 45.943161 24.966762
			"RU\n" 	+	//Russia Europe 61.52401 105.318756
			"SM\n" 	+	//San Marino Europe 43.94236 12.457777
			"SK\n" 	+	//Slovakia Europe 48.669026 19.699024
			"SI\n" 	+	//Slovenia Europe 46.151241 14.995463
			"ES\n" 	+	//Spain Europe 40.463667 -3.74922
			"SE\n" 	+	//Sweden Europe 60.128161 18.643501
			"CH\n" 	+	//Switzerland Europe 46.818188 8.227512
			"UA\n" 	+	//Ukraine Europe 48.379433 31.16558
			"GB\n" 	+	//United Kingdom Europe 55.378051 -3.435973
			"VA"	//Vatican City Europe 41.902916 12.453389
			, radioButtons[0].gsManager);

		// North and South America share radioButtons[1].
		AddRegions(
			"AI\n"	+	//Anguilla North America 18.220554 -63.068615
			"AG\n"	+	//Antigua & Barbuda North America 17.060816 -61.796428
			"AW\n"	+	//Aruba North America 12.52111 -69.968338
			"BS\n"	+	//Bahamas North America 25.03428 -77.39628
			"BB\n"	+	//Barbados North America 13.193887 -59.543198
			"BZ\n"	+	//Belize North America 17.189877 -88.49765
			"BM\n"	+	//Bermuda North America 32.321384 -64.75737
			"BQ\n"	+	//Bonaire, Sint Eustatius & Saba North America
			"VG\n"	+	//British Virgin Islands North America 18.431383 -64.62305
			"CA\n"	+	//Canada North America 56.130366 -106.346771
			"KY\n"	+	//Cayman Islands North America 19.513469 -80.566956
			"CR\n"	+	//Costa Rica North America 9.748917 -83.753428
			"CU\n"	+	//Cuba North America 21.521757 -77.781167
			"CW\n"	+	//Curacao North America 12.169570 -68.990021
			"DM\n"	+	//Dominica North America 15.414999 -61.370976
			"DO\n"	+	//Dominican Republic North America 18.735693 -70.162651
			"SV\n"	+	//El Salvador North America 13.794185 -88.89653
			"GL\n"	+	//Greenland North America 71.706936 -42.604303
			"GD\n"	+	//Grenada North America 12.262776 -61.604171
			"GP\n"	+	//Guadeloupe North America 16.2500 -61.5833
			"GT\n"	+	//Guatamala North America 15.783471 -90.230759
			"HT\n"	+	//Haiti North America 18.971187 -72.285215
			"HN\n"	+	//Honduras North America 15.199999 -86.241905
			"JM\n"	+	//Jamaica North America 18.109581 -77.297508
			"MQ\n"	+	//Martinique North America 14.641528 -61.024174
			"MX\n"	+	//Mexico North America 23.634501 -102.552784
			"PM\n"	+	//Miquelon & Saint Pierre North America 46.941936 -56.27111
			"MS\n"	+	//Montserrat North America 16.742498 -62.187366
			"KN\n"	+	//Nevis & St Kitts North America 17.357822 -62.782998
			"NI\n"	+	//Nicaragua North America 12.865416 -85.207229
			"PA\n"	+	//Panama North America 8.537981 -80.782127
			"PR\n"	+	//Puerto Rico North America 18.220833 -66.590149
			"SX\n"	+	//Saint Martin (Dutch Part) North America 18.042500 -63.054722
			"LC\n"	+	//Saint Lucia North America 13.909444 -60.978893
			"VC\n"	+	//Saint Vincent & the Grenadines North America 12.984305 -61.287228
			"TT\n"	+	//Trinidad & Tobago North America 10.691803 -61.222503
			"TC\n"	+	//Turks & Caicos Islands North America 21.694025 -71.797928
			"US\n"	+	//United States North America 37.09024 -95.712891
			"VI"	//Virgin Islands North America 18.335765 -64.896335
			, radioButtons[1].gsManager);

		AddRegions(
			"AR\n"	+	//Argentina South America
			"BO\n"	+	//Bolivia South America
			"BR\n"	+	//Brazil South America
			"CL\n"	+	//Chile South America
			"CO\n"	+	//Colombia South America
			"EC\n"	+	//Ecuador South America
			"FK\n"	+	//Falkland Islands (Malvinas) South America
			"GF\n"	+	//French Guiana South America
			"GY\n"	+	//Guyana South America
			"PY\n"	+	//Paraguay South America
			"PE\n"	+	//Peru South America
			"SR\n"	+	//Suriname South America
			"UY\n"	+	//Uruguay South America
			"VE"	//Venezuela South America
			, radioButtons[1].gsManager);

		AddRegions(
			"AS\n"	+	//American Samoa Oceania -14.270972	 -170.132217
			"AU\n"	+	//Australia Oceania -25.274398	 133.775136
			"NZ\n"	+	//New Zealand Oceania -40.900557	 174.885971
			"CK\n"	+	//Cook Islands Oceania -21.236736	 -159.777671
			"TL\n"	+	//East Timor Oceania -8.874217	 125.727539
			"FM\n"	+	//Federated States of Micronesia Oceania 7.425554	 150.550812
			"FJ\n"	+	//Fiji Oceania -16.578193	 179.414413
			"PF\n"	+	//French Polynesia Oceania -17.679742	 -149.406843
			"GU\n"	+	//Guam Oceania 13.444304	 144.793732
			"KI\n"	+	//Kiribati Oceania -3.370417	 -168.734039
			"MP\n"	+	//Northern Mariana Islands Oceania 17.33083	 145.38469
			"MH\n"	+	//Marshall Islands Oceania 7.131474	 171.184478
			"UM\n"	+	//United States Minor Outlying Islands Oceania 19.286295	 166.629307
			"NR\n"	+	//Nauru Oceania -0.522778	 166.931503
			"NC\n"	+	//New Caledonia Oceania -20.904305	 165.618042
			"NU\n"	+	//Niue Oceania -19.054444	 -169.867233
			"NF\n"	+	//Norfolk Island Oceania -29.040835	 167.954712
			"PW\n"	+	//Palau Oceania 7.51498	 134.58252
			"PG\n"	+	//Papua New Guinea Oceania -6.314993	 143.95555
			"WS\n"	+	//Samoa Oceania
			"SB\n"	+	//Solomon Islands Oceania -9.64571	 160.156194
			"TK\n"	+	//Tokelau Oceania
			"TO\n"	+	//Tonga Oceania
			"TV\n"	+	//Tuvalu Oceania
			"VU\n"	+	//Vanuatu Oceania
			"WF"	//Wallis and Futuna Oceania
			, radioButtons[2].gsManager);

		AddRegions(
			"AF\n"	+	//Afghanistan Asia 33.93911	 67.709953
			"AM\n"	+	//Armenia Asia 40.069099	 45.038189
			"AZ\n"	+	//Azerbaijan Asia 40.495262	 47.199677
			"BH\n"	+	//Bahrain Asia 26.13921	 50.5377
			"BD\n"	+	//Bangladesh Asia 25.025021	 90.415079
			"BT\n"	+	//Bhutan Asia 27.537521	 90.384026
			"BN\n"	+	//Brunei Darussalam Asia 4.470936	 114.52654
			"KH\n"	+	//Cambodia Asia 12.563590	 104.557674
			"CX\n"	+	//Christmas Island Asia -10.440835	 105.690208
			"CC\n"	+	//Cocos (Keeling) Islands Asia -12.15229	 96.832253
			"IO\n"	+	//British Indian Ocean Territory Asia -6.351944	 71.952301
			"GE\n"	+	//Georgia Asia 42.289055	 43.432884
			"HK\n"	+	//Hong Kong Asia 22.379789	 114.121498
			"IN\n"	+	//India Asia 20.593683	 78.962883
			"ID\n"	+	//Indonesia Asia -0.789275	 113.093842
			"IR\n"	+	//Iran, Islamic Republic of Asia 32.573051	 54.485604
			"IQ\n"	+	//Iraq Asia 33.223191	 43.678482
			"IL\n"	+	//Israel Asia 31.046051	 34.851612
			"JP\n"	+	//Japan Asia 36.204823	 138.252922
			"JO\n"	+	//Jordan Asia 30.585164	 36.238414
			"KZ\n"	+	//Kazakhstan Asia 48.019572	 66.923683
			"KW\n"	+	//Kuwait Asia 29.311659	 47.481766
			"KG\n"	+	//Kyrgyzstan Asia 41.204383	 74.766098
			"LA\n"	+	//Lao People's Democratic Republic Asia 19.856270	 102.495496
			"LB\n"	+	//Lebanon Asia 33.880013	 35.608673
			"MO\n"	+	//Macau Asia 22.16652	 113.548935
			"MY\n"	+	//Malaysia Asia 4.210484	 101.975769
			"MV\n"	+	//Maldives Asia 3.202778	 73.220684
			"MN\n"	+	//Mongolia Asia 46.862496	 103.846656
			"MM\n"	+	//Myanmar Asia 21.91397	 95.955943
			"NP\n"	+	//Nepal Asia 28.394857	 84.124008
			"KP\n"	+	//North Korea Asia 40.339852	 127.510093
			"OM\n"	+	//Oman Asia 21.512583	 55.923255
			"PK\n"	+	//Pakistan Asia 30.375321	 69.345114
			"PS\n"	+	//Palestinian Territory Asia 31.719881	 35.225143
			"PH\n"	+	//Philippines Asia 12.879721	 121.774017
			"QA\n"	+	//Qatar Asia 25.354826	 51.183884
			"SA\n"	+	//Saudi Arabia Asia 23.885942	 45.079161
			"SG\n"	+	//Singapore Asia 1.352083	 103.819839
			"KR\n"	+	//Korea, Republic Asia 35.907551	 127.766922
			"LK\n"	+	//Sri Lanka Asia 7.873054	 80.771797
			"SY\n"	+	//Syrian Arab Republic Asia 34.802075	 38.996816
			"TW\n"	+	//Taiwan, Province of China Asia 23.697809	 120.960518
			"TJ\n"	+	//Tajikistan Asia 38.861034	 71.276091
			"TH\n"	+	//Thailand Asia 15.870032	 100.992541
			"TR\n"	+	//Türkiye Asia 38.96374.	 35.243322
			"TM\n"	+	//Turkmenistan Asia 38.969719	 59.556278
			"AE\n"	+	//United Arab Emirates 	Asia 23.424076	 53.847818
			"UZ\n"	+	//Uzbekistan Asia 41.377491	 64.585262
			"VN\n"	+	//Viet Nam Asia 14.058324	 108.277199
			"YE"	//Yemen Asia 15.552727	 48.516388
			, radioButtons[3].gsManager);

		AddRegions(
			"DZ\n"	+	//Algeria Africa 28.033886	 1.659626
			"AO\n"	+	//Angola Africa -11.202692	 17.873886
			"SH\n"	+	//Saint Helena, Ascension and Tristan da Cunha Africa -24.143474	 -10.030696
			"BJ\n"	+	//Benin Africa 9.30769	 2.315834
			"BW\n"	+	//Botswana Africa -22.328474	 24.684866
			"BF\n"	+	//Burkina Faso Africa 12.238333	 -1.561593
			"BI\n"	+	//Burundi Africa -3.373056	 29.918886
			"CM\n"	+	//Cameroon Africa 7.369722	 12.354722
			"CV\n"	+	//Cape Verde Africa 16.002082	 -24.013197
			"CF\n"	+	//Central African Republic Africa 6.611111	 20.939444
			"TD\n"	+	//Chad Africa 15.454166	 18.732207
			"KM\n"	+	//Comoros Africa -11.875	 43.872219
			"CG\n"	+	//Congo Africa -0.228021	 15.827659
			"CD\n"	+	//Congo, The Democratic Republic of the Africa -4.038333	 21.758664
			"DJ\n"	+	//Djibouti Africa 11.825138	 42.590275
			"EG\n"	+	//Egypt Africa 26.820553	 30.802498
			"GQ\n"	+	//Equatorial Guinea Africa 1.650801	 10.267895
			"ER\n"	+	//Eritrea Africa 15.17941	 39.782334
			"ET\n"	+	//Ethiopia Africa 9.145	 40.489673
			"GA\n"	+	//Gabon Africa -0.803689	 11.609444
			"GM\n"	+	//Gambia Africa 13.443182	 -15.310139
			"GH\n"	+	//Ghana Africa 7.946527	 -1.023194
			"GN\n"	+	//Guinea Africa 9.945587	 -9.696645
			"GW\n"	+	//Guinea-Bissau Africa 11.803749	 -15.180413
			"CI\n"	+	//Côte d'Ivoire Africa 7.539989	 -5.54708
			"KE\n"	+	//Kenya Africa -0.023559	 37.906193
			"LS\n"	+	//Lesotho Africa -29.609988	 28.233608
			"LR\n"	+	//Liberia Africa 6.428055	 -9.429499
			"LY\n"	+	//Libyan Arab Jamahiriya Africa 26.3351	 17.228331
			"MG\n"	+	//Madagascar Africa -18.766947	 46.869107
			"MW\n"	+	//Malawi Africa -13.254308	 34.301525
			"ML\n"	+	//Mali Africa 17.570692	 -3.996166
			"MR\n"	+	//Mauritania Africa 21.00789	 -10.940835
			"MU\n"	+	//Mauritius Africa -20.348404	 57.552152
			"YT\n"	+	//Mayotte Africa -12.8275	 45.166245
			"MA\n"	+	//Morocco Africa 31.791702	 -7.09262
			"MZ\n"	+	//Mozambique Africa -18.665695	 35.529562
			"NA\n"	+	//Namibia Africa -22.95764	 18.49041
			"NE\n"	+	//Niger Africa 17.607789	 8.081666
			"NG\n"	+	//Nigeria Africa 9.081999	 8.675277
			"ST\n"	+	//Sao Tome and Principe Africa 0.18636	 6.613081
			"RE\n"	+	//Reunion Africa -21.115141	 55.536384
			"RW\n"	+	//Rwanda Africa -1.940278	 29.873888
			"SN\n"	+	//Senegal Africa 14.497401	 -14.452362
			"SC\n"	+	//Seychelles Africa -4.679574	 55.491977
			"SL\n"	+	//Sierra Leone Africa 8.460555	 -11.779889
			"SO\n"	+	//Somalia Africa 5.152149	 46.199615
			"ZA\n"	+	//South Africa Africa -30.559482	 22.937506
			"SS\n"	+	//South Sudan Africa
			"SD\n"	+	//Sudan Africa 12.862807	 30.217636
			"SZ\n"	+	//Swaziland Africa -26.522503	 31.465866
			"TZ\n"	+	//Tanzania, United Republic of Africa -6.369028	 34.888822
			"TG\n"	+	//Togo Africa 8.619543	 0.824782
			"TN\n"	+	//Tunisia Africa 33.886917	 9.537499
			"UG\n"	+	//Uganda Africa 1.373333	 32.290275
			"ZM\n"	+	//Zambia Africa -13.133897	 27.849332
			"ZW"	//Zimbabwe Africa -19.015438	 29.154857
			, radioButtons[4].gsManager);

		AddRegion(
			"CN"	//China Asia 35.86166	 104.195397
			, radioButtons[5].gsManager);

		GS.GameSparksAuthenticated += OnGameSparksAuthenticated;
	}

	void OnDestroy()
	{
		GS.GameSparksAuthenticated -= OnGameSparksAuthenticated;
	}

	/// <summary>
	/// Codes are separated by newlines and empty entries are dropped; a repeated code keeps its
	/// first manager and logs a warning.
	/// </summary>
	void AddRegions(string countryCodes, GameSparksManager gsManager)
	{
		string[] codes = countryCodes.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries);
		foreach(var code in codes)
			AddRegion(code, gsManager);
	} 

	void AddRegion(string countryCode, GameSparksManager gsManager)
	{
		if(locations.ContainsKey(countryCode))
			Debug.LogWarning("Dictionary already contains " + countryCode);
		else
			locations.Add(countryCode, gsManager);
	}

	/// <summary>
	/// If a manager already exists, for example after a scene reload, region selection is skipped.
	/// </summary>
	void Start()
	{
		Invoke("ClearDebug", 10);

		if(FindObjectOfType<GameSparksManager>())
			return;

		if(developmentMode)
		{
			StartCoroutine(EnableManager(developmentManager, false));
		}
		else
		{
			// A region saved on an earlier run is used directly; otherwise initialManager connects
			// first so the player's country can be read.
			var manager = GetCachedGSManager();
			if(manager != null)
				StartCoroutine(EnableManager(manager, true));
			else
			{
				AndroidDebug.Log("enabled region detection");
				initialManager.gameObject.SetActive(true);
			
			}
		}
	}

	/// <summary>
	/// Acts only when the initial detection manager authenticates; later logins with regional
	/// managers fall through.
	/// </summary>
	void OnGameSparksAuthenticated(string authResult)
	{
		Debug.Log("OnGameSparksAuthenticated.");
		//the first time we authenticate is for the test account, we can destroy this and determine the geolocation of the first gsManager which authenticates
		if(GameSparksManager.instance.Equals(initialManager))
		{
			new AccountDetailsRequest().Send(
				delegate(GameSparks.Api.Responses.AccountDetailsResponse response)
				{
					if(!response.HasErrors)
					{
						// The detection manager is torn down before a regional one starts, so only
						// one connection is active.
						StartCoroutine(DestroyManager(initialManager, 
							delegate
							{
								var manager = CountryCodeToGSManager(response.Location.Country);
								if(manager != null)
									StartCoroutine(EnableManager(manager:manager, saveRegionCode:true));
								else
									DoManualRegionSelection();
						    }));
					}
					else
				   {
						MessageBoxNew.instance.ShowConnectionErrorMessage();
				   }
				},
				5
		     );
		}
	}

	/// <summary>
	/// The frames yielded between disconnecting, destroying and calling back give each step a frame
	/// to settle before the next manager is enabled.
	/// </summary>
	IEnumerator DestroyManager(GameSparksManager manager, Action callback=null)
	{
		Debug.Log("Destroying region detection manager");
		GS.Disconnect();
		yield return null;
		Destroy(manager.gameObject);
		yield return null;

		if(callback != null)
			callback();
	}

	IEnumerator EnableManager(GameSparksManager manager, bool saveRegionCode=true, Action callback=null)
	{
		// Authentication gets 5 seconds before the connection error is shown.
		float timeout = Time.time + 5;

		manager.gameObject.SetActive(true);
		AndroidDebug.Log(!manager.Equals(developmentManager) ? "Local region manager activated" : "development settings manager activated");

		while(!GS.Authenticated & Time.time <= timeout)
			yield return null; //wait for authentication to finish, or timeout

		if(!GS.Authenticated)
		{
			MessageBoxNew.instance.ShowConnectionErrorMessage();
			yield break;
		}

		AndroidDebug.Log("Region detection complete - authorised");

		if(saveRegionCode)
		{
			// The saved name must match a manager's name for GetCachedGSManager to find it.
			PlayerPrefs.SetString("CachedGSManager", manager.name);
			PlayerPrefs.Save();
		}

		if(callback != null)
			callback();

		// GameSparksManager.instance is set last, after the callback, and only on success.
		GameSparksManager.instance = manager;
	}

	void ClearDebug()
	{
		AndroidDebug.Clear();
	}

	void Update()
	{
		// OK stays disabled until a region is chosen.
		okayButton.interactable = selectedButton != null;
	}

	void DoManualRegionSelection()
	{
		MessageBoxNew.instance.SetOverrideAutoHidePeriod(5);
		MessageBoxNew.instance.Show(
			"Unable to determine best server based on your location, please choose your closest region from the next list.",
			MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide
		);
		// A null callback means nothing runs after the dialog closes.
		Show(null);
	}

	/// <summary>
	/// Pre-selects the button whose manager is currently present; if none matches, the previous
	/// selection stays.
	/// </summary>
	public static void Show(Action callback)
	{
		instance.closedCallback = callback;
		instance.transform.SetAsLastSibling();
		instance.GetComponentInChildren<TweenDialogFader>(true).ShowDialog();

		var gsManager = FindObjectOfType<GameSparksManager>();

		foreach(var button in instance.radioButtons)
		{
			if(button.gsManager == gsManager)
			{
				button.isOn = true;
				break;
			}
		}

		instance.selectedButtonWhenShown = instance.selectedButton;
	}

	/// <summary>
	/// Returns null for a code that was never added, which leads to manual selection.
	/// </summary>
	public static GameSparksManager CountryCodeToGSManager(string countryCode)
	{
		GameSparksManager manager;
		instance.locations.TryGetValue(countryCode, out manager);

		return manager;
	}

	public static GameSparksManager GetCachedGSManager()
	{
		// An empty string means nothing has been cached yet.
		var name = PlayerPrefs.GetString("CachedGSManager");
		if(name == string.Empty)
		{
			AndroidDebug.Log("No cached GSManager found.");
			return null;
		}

		foreach(var button in instance.radioButtons)
		{
			if(button.gsManager.name == name)
			{
				AndroidDebug.Log("Cached GSManager found.");
				return button.gsManager;
			}
		}

		AndroidDebug.Log("GetCachedGSManager: cached name is unknown and not empty");
		return null;
	}

	void SetGsManagerFromDialog()
	{
		// Picking the region already in use does nothing.
		if(GameSparksManager.instance == selectedButton.gsManager)
			return;

		if(GameSparksManager.instance == null)
		{
			StartCoroutine(EnableManager(selectedButton.gsManager, true, 
				delegate 
				{
					MessageBoxNew.instance.Show(
					"You have successfully connected to the region and set it as your default region.",
					MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide
					);

				}
			));
		}
		else
		{
			StartCoroutine(DestroyManager(GameSparksManager.instance, 
				delegate
				{
					StartCoroutine(EnableManager(selectedRadioButton.gsManager, callback:
					    	delegate 
						    {
						    	MessageBoxNew.instance.Show(
									"You have successfully connected to the new region and set it as your default region.",
									MessageBoxNew.Options.button_okay | MessageBoxNew.Options.auto_hide
						    	);
						    }
					    ));
		     	}
		     ));
		}
	}
}
}
