/*
 * Each frame spins the object 3 degrees about its local y axis and lowers it 0.01 units, so both
 * rates follow the frame rate.
 */
using UnityEngine;

public class SpinningEnd : MonoBehaviour
{
    private float spinAmount;
    public SpinningEnd()
    {
        this.spinAmount = (float) 3;
    }
    public virtual  void  Update()
    {
        transform.Rotate(0, spinAmount, 0);
        var yPos = transform.position.y - 0.01f;
        var pos = transform.position;
        pos.y = yPos;
        transform.position = pos;
    }
    
    public virtual  void  Main()
    {        
    }
    
}
