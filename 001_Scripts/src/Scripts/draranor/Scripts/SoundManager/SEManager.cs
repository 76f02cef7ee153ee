using UnityEngine;

namespace draranor
{
  public class SEManager : ralvato.SEController
  {
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
  }
}
