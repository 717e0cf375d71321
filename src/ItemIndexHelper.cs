/*
 * Holds the index that CatchScript passes to BROGame when the claw grabs this object.
 */
using UnityEngine;

public class ItemIndexHelper : MonoBehaviour 
{
	public int index;
}
