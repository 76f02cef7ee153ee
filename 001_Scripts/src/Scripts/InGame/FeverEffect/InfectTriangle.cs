/*
 * Builds a grid of triangle instances as children at start. Row j holds 1, 3, 5 and so on pieces,
 * and each odd-indexed piece is flipped 180 degrees.
 */
using UnityEngine;

namespace draranor
{
	public class InfectTriangle : MonoBehaviour {
		public GameObject triangle;
		private float rotateIntervalX;
		private float baseX = 50.5f;
		private float baseY = 86.8f;
		private float rotateIntervalY = 25f;
		public int triangleHeight;
		private int triangleLength = 1;
		
		private Vector3 firstPos = new Vector3(50.5f, 0, 0);
		
		void Start () {
			for(int j=0; j<triangleHeight; j++)
			{
				// Example with triangleHeight 2: row 0 places one piece at x 0, and row 1 places
				// three at x -50.5, 0 and 50.5 with y -86.8.
				firstPos -= new Vector3(baseX, 0,0);
				for(int i=0; i<triangleLength; i++)
				{
					GameObject obj = (GameObject)Instantiate(triangle, this.transform.position + new Vector3(baseX*i, -baseY*j, 0)+firstPos, transform.rotation);
					if(i%2!=0)
					{
						obj.transform.rotation = Quaternion.Euler(0.0f,0.0f,180.0f);
						// rotateIntervalX is never assigned, so this shift is vertical only.
						obj.transform.position += new Vector3(rotateIntervalX, rotateIntervalY, 0.0f);
					}
					obj.transform.parent = transform;
				}
				triangleLength +=2;
			}
		}
		
		// Update is called once per frame
		void Update () {
		}
	}
}
