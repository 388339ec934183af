/*
 * Serializable structs for store items: Owned pairs an item name with whether it was bought, and
 * PatternData describes a purchasable skin and the vehicles it fits.
 */
using System;

	[System.Serializable]
	public struct Owned
	{
		
		public string name;
		//State that they have bought it or not
		public bool bought;
		
	}

	[Serializable]
	public struct PatternData{
		/// <summary>
		/// The name of the skin
		/// </summary>
		public string name;
		/// <summary>
		/// The material for the skin
		/// </summary>
		public UnityEngine.Material pattern;
		/// <summary>
		/// How much does it cost
		/// </summary>
		public int price;
		/// <summary>
		/// What cars can use this skin
		/// </summary>
		public Vehicles[] applicableVehicles;
	}
