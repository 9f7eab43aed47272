/*
 * Trap subclass with no members of its own; Trap supplies everything.
 */
using UnityEngine;

public class TrapFox : Trap {

}
