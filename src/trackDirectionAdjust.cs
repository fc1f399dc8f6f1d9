/*
 * Two values selecting a positive or negative direction.
 */
using UnityEngine;

public enum trackDirectionAdjust
{
	positiveDir,

	negativeDir
}
