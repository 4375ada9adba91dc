/*
 * Holds a three-number version array shared as a static field.
 */
using UnityEngine;

public class UnitySerializerVersion : MonoBehaviour {

	public static int[] version=new []{2,5,0};
}
