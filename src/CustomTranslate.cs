/*
 * Moves a Rigidbody2D back and forth along the line from start to end at a constant speed. Awake
 * splits speed into x and y components along that line and picks the axis with the larger span to
 * watch. FixedUpdate flips direction whenever the watched coordinate reaches either end, and
 * reapplies the velocity on every physics step.
 */
using UnityEngine;

public class CustomTranslate : MonoBehaviour
{
    public float speed = 5f;
    public Vector2 start;//起点
    public Vector2 end;//目的地
    private int flag;// 0:x监控  1：y监控
    private int direction = 1;//方向 
    private float xSpeed, ySpeed;//主要的xy 速度
    private float xDistance, yDistance;//xy 距离

    void Awake()
    {
        xDistance = end.x - start.x;
        yDistance = end.y - start.y;// 计算距离
        //谁的距离大 用谁做判断
        if (System.Math.Abs(xDistance) >= System.Math.Abs(yDistance))//x轴为主要的控制者，x不到达  y走不到
        {                                                 
            // The axis with the larger span is watched because it changes fastest. For a
            // horizontal path yDistance is 0, and y would never reach a bound.
            flag = 0;//x是主要控制者
        }
        else
        {                                                          
            flag = 1;//y是主要控制者
        }
        //向量运算
        float d = (float)System.Math.Sqrt(xDistance * xDistance + yDistance * yDistance);//计算主要运动距离
        // Example: start (0,0), end (3,4), speed 5 gives d = 5, xSpeed = 3 and ySpeed = 4. Here
        // |y| > |x|, so flag is 1.
        xSpeed = speed / d * xDistance;
        ySpeed = speed / d * yDistance;
    }

    //增加移动判断
    void FixedUpdate()
    {                                
        //判断x y方向是否达到目标距离   以便反弹
        if (flag == 0)//以x为主要控制者
        {
            // start and end are compared with transform.position, so they are world coordinates.
            // direction starts at 1, so movement begins toward end.
            if (transform.position.x <= System.Math.Min(start.x, end.x))
            {
                // At the low bound, direction becomes the sign that increases x. If xDistance is
                // positive that is +1; if start.x > end.x it is -1, because the velocity already
                // carries a negative sign.
                direction = xDistance >= 0 ? 1 : -1;
            }
            else if (transform.position.x >= System.Math.Max(start.x, end.x))
            {
                direction = xDistance >= 0 ? -1 : 1;
            }
        }
        else if (flag == 1)
        {
            if (transform.position.y <= System.Math.Min(start.y, end.y))//以y为主
            {
                direction = yDistance >= 0 ? 1 : -1;
            }
            else if (transform.position.y >= System.Math.Max(start.y, end.y))
            {
                direction = yDistance >= 0 ? -1 : 1;
            }
        }
        // Velocity is overwritten on every physics step, so other forces cannot change the path.
        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(xSpeed * direction, ySpeed * direction);
    }
}
