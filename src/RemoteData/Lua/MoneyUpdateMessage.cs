/*
 * Represents one money change: a money type code and an amount, read from money_type and money. It
 * is the element type of the moneyUpdate arrays in the response classes.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class MoneyUpdateMessage : RemoteMessage
	{
		public int moneyType;
		public int money;

		public MoneyUpdateMessage(int moneyType, int money)
		{
			this.moneyType = moneyType;
			this.money = money;
		}

		public MoneyUpdateMessage()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			moneyType = GetInt(source, "money_type");
			money = GetInt(source, "money");

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			return $"MoneyUpdateMessage: moneyType: {moneyType}; money: {money};";
		}
	}
}
