namespace BrasaRex.DTO
{
	/// <summary>
	/// Favourite transfer channel codes from 1 to 8. No member has the value 0.
	/// </summary>
	public enum TranFavType
	{
        TrdPartyFENLAREX = 1,
        ORFT = 2,
        SMART = 3,
        BAHTNET = 4,
        SWIFT = 5,
        ForeignDRAFT = 6,
        P2P = 7,
        EWallet = 8,
        // A payee of this bank (the third-party on-us transfer).
        OnUs = TrdPartyFENLAREX,
        Download = 9,
	}
}
