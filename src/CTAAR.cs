/*
 * Binds the native ctaar library's init and process entry points. Background calls init once with
 * 640x360 and then process on each new frame.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class CTAAR : MonoBehaviour {
	
	[DllImport("ctaar", EntryPoint = "init")]
	public static extern void init(int width, int height);
	
	[DllImport("ctaar", EntryPoint = "process")]
	public static extern void process(int[] imageData, double[] transMatrix);
}
