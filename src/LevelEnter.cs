using UnityEngine;

public class LevelEnter : MonoBehaviour
{
    public Transform EntryPoint_Left;
    public Transform EntryPoint_Right;
    public Transform EntryPoint_Extra;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
   /// <summary>
   /// 0 left, 1 right, 2 extra; any other value falls back to the left entry.
   /// </summary>
   public Vector3 EnterLevel(int _point)
    {
        if(_point == 0)
        {
            return EntryPoint_Left.position;
        }
        if (_point == 1)
        {
            return EntryPoint_Right.position;
        }
        if (_point == 2)
        {
            return EntryPoint_Extra.position;
        }
        return EntryPoint_Left.position;
    }
}
