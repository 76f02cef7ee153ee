/*
 * Drives a set of triangle sprites, held as grandchildren of this object, through a staggered
 * visibility switch. Init gathers the triangles once, resets each InfectVertices timer, shows or
 * hides every renderer by isBlack, and snaps the Z rotation to a 60-degree step from a direction.
 * Infect arms every triangle, and each one flips its own renderer after its delay. Update polls
 * until all of them report isChangedColor and then rotates the object to the negated angle. Init
 * must come before Infect because it builds triangleArray and gives each triangle its
 * EffectInfection.
 */
using UnityEngine;

namespace draranor
{
	public class EffectInfection :MonoBehaviour{
		public GameObject[] triangleArray;
		private bool isDelete;
		public eDir dir;
		public Vector2 deleteRandTime;
		public float colorInfectTime = 0.1f;
		public Vector3 goVector;
		private float rotation;
		public bool isBlack;
		private bool isFirstInit = true;
		
		// Use this for initialization
		void Start () {
	
		}
		
		// Update is called once per frame
		void Update () {
			if(isDelete)
			{	
				if(isAllColorChanged())
				{
					// Clearing isDelete first makes the rotation apply once per Infect call.
					isDelete = false;
					InitRotetion();
				}
			}
		}
		
		public bool isAllColorChanged()
		{
			for(int i = 0; i < triangleArray.Length; i++)
			{
				if(!triangleArray[i].GetComponent<InfectVertices>().isChangedColor)
				{
					return false;
				}
			}
			
			// An empty triangleArray counts as all changed.
			return true;
		}
		
		public void InitArray()
		{
			// Runs only once per instance, so children added or removed later are not picked up by
			// later Init calls.
			if (!isFirstInit)
			{
				return;
			}
			isFirstInit = false;

			int childCount = 0;
			// The first pass counts grandchildren to size the array, and the second fills it in
			// the same order.
			for(int i = 0; i < transform.childCount; i++)
			{
				for(int j = 0; j < transform.GetChild(i).childCount; j++)
				{
					childCount++;
				}
			}

			triangleArray = new GameObject[childCount];

			int index =0;
			for(int i = 0; i < transform.childCount; i++)
			{
				for(int j = 0; j < transform.GetChild(i).childCount; j++)
				{
					triangleArray[index] = transform.GetChild(i).GetChild(j).gameObject;
					index++;
				}
			}
		}
		
		public void Init(Vector3 direct)
		{
			isDelete=false;
			InitArray();

			for(int i =0; i<triangleArray.Length; i++)
			{
				triangleArray[i].GetComponent<InfectVertices>().isChangedColor = false;
				triangleArray[i].GetComponent<InfectVertices>().next = false;
				triangleArray[i].GetComponent<InfectVertices>().SetRandomTime();
				if(!isBlack)
				{
					triangleArray[i].GetComponent<SpriteRenderer>().enabled =true;
				}
				else
				{
					triangleArray[i].GetComponent<SpriteRenderer>().enabled =false;
				}
			}
			SetRotetion(direct);
		}

		public void Infect()
		{
			isDelete=true;
			for(int i =0; i<triangleArray.Length; i++)
			{
				triangleArray[i].GetComponent<InfectVertices>().SetNext();
			}
		}
		
		public void InitRotetion()
		{
			gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,-rotation);
		}
		
		public void SetRotetion(Vector3 direct)
		{	
			Vector3 standard = new Vector3(0,1,0);
			
			// Cosine of the angle between direct and straight up in the XY plane; Z is ignored. A
			// zero-length direct gives NaN, which fails every range test below and lands on 180.
			float cossita =  (direct.x*standard.x+direct.y*standard.y)/(Mathf.Sqrt(direct.x*direct.x+direct.y*direct.y)*Mathf.Sqrt(standard.x*standard.x+standard.y*standard.y));
			float sita = Mathf.Acos (cossita);
			float deg = sita/Mathf.PI*180;
			
			// Example: direct (1,1) gives 45 degrees, which maps to 60 and is negated below to -60
			// because x is positive.
			if(deg >=  0 &&  deg< 30)
			{
				rotation = 0.0f;
			}
			else if(deg >=  30 &&  deg< 90)
			{
				rotation = 60.0f;
			}
			else if(deg >=  90 &&  deg< 150)
			{
				rotation = 120.0f;
			}
			else
			{
				rotation = 180.0f;
			}
			
			if(direct.x>0)
			{
				rotation *=-1;
			}

			gameObject.transform.rotation = Quaternion.Euler(0.0f,0.0f,rotation);
		}
	}
}
