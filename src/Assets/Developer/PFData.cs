/// <summary>
/// Static lookup tables holding stage names, one lock value per stage, and car names.
/// </summary>
public static class PFData
{
	public static readonly string[] mapNames =
	{
        "MALL","WINTER","WOODS","DESERT","CAR SHOP","RUINS"
	};

    /// <summary>
    /// Has one entry per name in mapNames, in the same order, and the values rise from 0 to 15.
    /// </summary>
    public static readonly int[] mapLocks=
    {
        0,
        1,
        3,
        5,
        9,
        15
    };

    /// <summary>
    /// There are 44 names, so valid indexes run from 0 to 43.
    /// </summary>
    public static readonly string[] carNames =
    {
         "OG",
         "MUSCLE",
         "HEARSE",
         "SEDAN",
         "RICKSHAW",
         "GROOVEBUS",
         "RALLY",
         "PICKUP",
         "COUPE",
         "HEAVY VAN",
         "MEGA",
         "RV",
         "SCRAP",
         "SUPER",
         "SUV",
         "TRUCK",
		 "BEAST",
		 "COOL BUS",
		 "MINIPLANE",
		 "TAXI",
		 "POLICE",
		 "AMBULANCE",
		 "FIRE TRUCK",
		 "BULLDOZER",
		 "FEST VAN",
		 "SAFARI",
		 "SNOWCAT",
		 "FROG",
		 "CLASSIC",
		 "COUNTRYMAN",
		 "LOWRIDER",
		 "TV VAN",
		 "SLICE",
		 "ROD",
		 "EXPLORER",
		 "TRACTOR",
		 "OTO",
		 "SCREAM",
		 "HARM",
		 "BUGSIE",
		 "GLASSIE",
		 "GATO",
		 "ULTRA",
         "TYYNE"
    };
}
