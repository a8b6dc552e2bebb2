/*
 * Card message kinds: simple message, effect, or situation, with SimpleMessage as the default.
 */
namespace CardMessages
{
	public enum CardType
	{
		SimpleMessage,
		Effect,
		Situation
	}
}
