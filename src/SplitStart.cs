/*
 * Start-marker subclass; it inherits all placement and rotation from SplitGeneric.
 */
using UnityEngine;

public class SplitStart : SplitGeneric {

}
