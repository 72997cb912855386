/*
 * Both methods get the IPVPOnline singleton and call SendExitPVP; ExitPvp passes false and
 * ExitPvpHard passes true.
 */
using CraftyNetworkEngine;

namespace CraftyMultiplayerEngine
{
    public class PvpExitLogic
    {
		public static void ExitPvp() {
			IPVPOnline pvp;
			SingletonManager.Get(out pvp);
			pvp.SendExitPVP(false);
        }

		public static void ExitPvpHard() {
			IPVPOnline pvp;
			SingletonManager.Get(out pvp);
			pvp.SendExitPVP(true);
        }
	}
}
