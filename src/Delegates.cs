	/// <summary>
	/// Serializable structs hold achievement progress, named colours, named flag positions and a
	/// box given by two transforms with a ratio. The delegates are void callback signatures that
	/// deliver a bool, double, int, int array or JSONObject result.
	/// </summary>
	[System.Serializable]
	public struct Achievements
	{

		public string name;
		//Arbitrary amount of times objective must happen
		public int progress;

		//Is the achievement unlocked or not, if not then don't even display the name of the achievement
		public bool unlocked;


	}

	[System.Serializable]
	public struct ColourData
	{
		public string name;
		public UnityEngine.Color colour;
	}

	[System.Serializable]
	public struct Flag
	{
		public string Name;
		public UnityEngine.Vector3 Position;
	}

	[System.Serializable]
	public struct Cube
	{
		/// <summary>
		/// Min and Max are Transforms, not fixed points, so the box follows wherever those objects
		/// are placed.
		/// </summary>
		public UnityEngine.Transform Min;
		public UnityEngine.Transform Max;
		public float _distributionRatio;
	}

	/// <summary>
	/// Each callback receives the outcome of an operation and returns nothing.
	/// </summary>
	public delegate void BoolCallback (bool success);
	public delegate void DoubleCallback (double response);
	public delegate void IntegerArrayCallback(int[] response);
	public delegate void IntegerCallback(int response);
	public delegate void JSONCallback(JSONObject data);
