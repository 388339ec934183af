/*
 * The 3D model of one vehicle shown in the menus: the landing screen, the garage tiles, the
 * customise screen, the results offers and the buy popup. GarageControler clones the template of
 * the vehicle asked for. On start the model wears the paint saved for its vehicle; a preview puts
 * a pattern or colour on it without saving, and setCar puts the saved paint back.
 */
using UnityEngine;

public class UIVehicleicon : MonoBehaviour
{
	[SerializeField]
	private Vehicles Vehicle;

	/// <summary>
	/// The body parts that take the paint.
	/// </summary>
	[SerializeField]
	private Renderer[] PaintParts;

	/// <summary>
	/// The plain material a colour tints; each part gets its own copy.
	/// </summary>
	[SerializeField]
	private Material BaseMaterial;

	/// <summary>
	/// Degrees a second about the vertical axis while the icon turns.
	/// </summary>
	[SerializeField]
	private float SpinSpeed = 30f;

	private bool spin = false;

	private bool valid = true;

	/// <summary>
	/// The preset colour NextBasic steps on from.
	/// </summary>
	private Color basicColour = Color.white;

	public Vehicles getthisVehicle
	{
		get { return Vehicle; }
	}

	/// <summary>
	/// False marks a stand-in clone for a vehicle that has no icon; it is hidden, since it shows
	/// another vehicle.
	/// </summary>
	public bool Valid
	{
		set
		{
			valid = value;
			gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Whether the vehicle takes paint and patterns, as its entry in CarData says.
	/// </summary>
	public bool Custom
	{
		get { return valid && ControlScript.Instance.carData.GetCarFromEnum(Vehicle).isCustomizable; }
	}

	void Start()
	{
		setCar();
	}

	void Update()
	{
		if (spin)
		{
			transform.Rotate(Vector3.up * SpinSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Places the icon on the point given; rotation makes it turn there.
	/// </summary>
	public void SetParent(Transform parent, bool rotation)
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		transform.localScale = new Vector3(1, 1, 1);
		spin = rotation;
	}

	/// <summary>
	/// Moves the whole model to the layer of the camera that is to draw it.
	/// </summary>
	public void SetLayer(int layer)
	{
		foreach (Transform part in GetComponentsInChildren<Transform>(true))
		{
			part.gameObject.layer = layer;
		}
	}

	/// <summary>
	/// Puts the saved paint back on, the way ColourManager paints the car in game: a custom colour
	/// tints, gold or silver takes the metal pattern with the texture of the chosen pattern, and any
	/// other name is a preset colour or else a pattern.
	/// </summary>
	public void setCar()
	{
		CarInfo info = SaveGameHandler.instance.GetCar(Vehicle);
		CarData data = ControlScript.Instance.carData;

		if (info.CurrentColour == "Custom")
		{
			basicColour = new Color(info.customColour.r, info.customColour.g, info.customColour.b);
			Paint(basicColour);
			return;
		}

		Material pattern = data.GetPattern(info.CurrentColour);

		if (info.PaintType == PaintType.gold || info.PaintType == PaintType.silver)
		{
			// A copy, so the texture does not change the shared metal material.
			Material metal = data.GetPattern(info.PaintType == PaintType.gold ? "gold" : "silver");
			Material finish = new Material(metal ? metal : BaseMaterial);
			if (pattern)
			{
				finish.mainTexture = pattern.mainTexture;
			}
			Paint(finish);
			return;
		}

		Color colour = data.GetColour(info.CurrentColour);
		if (colour != Color.clear)
		{
			basicColour = colour;
			Paint(colour);
		}
		else if (pattern)
		{
			Paint(pattern);
		}
		else
		{
			// A name that is neither leaves the plain material.
			basicColour = Color.white;
			Paint(basicColour);
		}
	}

	public void Preview(PatternData data)
	{
		Paint(data.pattern);
	}

	public void Preview(ColourData data)
	{
		Paint(data.colour);
	}

	/// <summary>
	/// Shows the preset colour after the last one shown, wrapping to the first, and returns it.
	/// </summary>
	public ColourData NextBasic()
	{
		CarData data = ControlScript.Instance.carData;

		basicColour = data.GetNextColour(basicColour);

		ColourData next = new ColourData();
		next.name = data.GetColourAsString(basicColour);
		next.colour = basicColour;

		Preview(next);
		return next;
	}

	private void Paint(Color colour)
	{
		foreach (Renderer part in PaintParts)
		{
			Material tinted = new Material(BaseMaterial);
			tinted.color = colour;
			part.material = tinted;
		}
	}

	private void Paint(Material material)
	{
		foreach (Renderer part in PaintParts)
		{
			part.material = material;
		}
	}
}
