/*
 * Empty subclass that inherits all of BotVictim's behaviour unchanged.
 */
using UnityEngine;

public class BotVictimPinguin : BotVictim
{
}
