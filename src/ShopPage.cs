// Own enum: the shop page to open (Shop.ShowPage maps each to its tab).
public enum ShopPage
{
	Coins,
	Gems,
	BoostersPack,
	BoostersX2,
	BoostersX3,
	BoostersX4,
	BoostersX5,
	FreeCoins
}
