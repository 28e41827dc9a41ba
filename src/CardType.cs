// Own enum: the face of a card in the risk (double-up) game; Back is the hidden side.
public enum CardType
{
	Back,
	Club,
	Diamond,
	Heart,
	Spade
}
