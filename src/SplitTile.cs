/*
 * Tile-marker subclass with no members; SplitGeneric supplies everything.
 */
using UnityEngine;

public class SplitTile : SplitGeneric {

}
