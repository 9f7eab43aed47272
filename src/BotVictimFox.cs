/*
 * Empty subclass that inherits all of BotVictim's behaviour unchanged.
 */
using UnityEngine;

public class BotVictimFox : BotVictim
{

}
