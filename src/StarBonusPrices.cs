/*
 * Singleton exposing two inspector-set integer lists of star bonus prices and bonus chances. Both
 * getters return the serialized lists themselves, so edits by callers change them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StarBonusPrices : SingletonGameObject<StarBonusPrices> {
	[SerializeField]
	private List<int> _bonusChances;

	[SerializeField]
	private List<int> _starBonusPrices;

	public List<int> StarBonusPricesList {
		get { return _starBonusPrices; }
	}


	public List<int> BonusChances {
		get { return _bonusChances; }
		private set { _bonusChances = value; }
	}

	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
		
	}
}
