/// <summary>
/// The kind of each vehicle, set on every car of CarData and on the garage icons. Nothing in the
/// code fixes the order, so the members are listed alphabetically.
/// </summary>
public enum Vehicles
{
	Ambulance,
	Bus,
	CanVan,
	FaceBookThumb,
	Hoverboard,
	Limo,
	LiteBike,
	MuscleCar,
	PumpkinKart,
	Racer,
	Sedan,
	SportsCar,
	Tank,
	Truck,
	TubeBuggy
}
