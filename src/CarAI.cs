/*
 * Drives a computer car with Rigidbody forces along a course that alternates legs toward -x with
 * legs toward +z, with one Waypoints entry per corner. Update eases the car's yaw and watches for
 * the car coming within 5 units of the current waypoint along its axis of travel. changeDirection
 * then moves to the next waypoint and switches the push force and the target yaw. FixedUpdate
 * applies the push, plus the braking that cancels the previous leg's speed. A trigger tagged Final
 * records the car's finish once.
 */
using UnityEngine;

public class CarAI : MonoBehaviour {

    public string myName;
    private string ranking;

    private int targetIndex = 0;
    private Transform target;
    private bool forward = true;
    
    /// <summary>
    /// speedX starts at the base value and speedZ at zero, so the first leg heads along -x.
    /// </summary>
    private float speedBaseX = -500;
    private float speedBaseZ = 500;
    private float speedX = -500;
    private float speedZ;
    private float carRotation;

    private bool needBrakeRight;
    private bool needBrakeForward;

    /// <summary>
    /// -1 means no turn is in progress; Update only eases carRotation while this value is
    /// non-negative.
    /// </summary>
    private float destRotation = -1;

    private bool hasFinish;

	void Start () {
        target = Waypoints.points[targetIndex];
	}

    void OnCollisionEnter(Collision collision){
        if ("jianSu" == collision.gameObject.tag)
        {
            Sound.Instance.PlayEffect("impact_ground");
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if ("Final" == collider.tag && !hasFinish)
        {
            // hasFinish stops a second Final trigger from adding another rank entry.
            hasFinish = true;
            GameData.Instance.rankInfos.Add(new RankInfo(myName, 454));
            Sound.Instance.PlayEffect("ai_finish");
        }      
    }

    void OnTriggerExit(Collider collider)
    {
        if ("luZhang" == collider.tag)
        {

        }        
    }

    /// <summary>
    /// 更换方向
    /// </summary>
    void changeDirection() {
        targetIndex++;
        if (targetIndex < Waypoints.points.Length)
        {
            target = Waypoints.points[targetIndex];
        }
        else {
            // With no target left, Update stops checking for corners and FixedUpdate stops
            // pushing.
            target = null;
        }

        if (forward)
        {
            forward = false;
            turnRight();
        }
        else {
            forward = true;
            turnForward();
        }
    }

    /// <summary>
    /// 右转
    /// </summary>
    public void turnRight() {
        speedZ = speedBaseZ;
        speedX = 0;
        destRotation = 90;
        // Reapplies the current yaw; the turn toward destRotation happens gradually in Update.
        transform.rotation = Quaternion.Euler(new Vector3(0, carRotation, 0));
        needBrakeRight = true;
    }

    public void turnForward() {
        speedZ = 0;
        speedX = speedBaseX;
        destRotation = 0;
        transform.rotation = Quaternion.Euler(new Vector3(0, carRotation, 0));
        needBrakeForward = true;
    }

    /// <summary>
    /// 右刹车
    /// </summary>
    public void brakeRight() {
        
        Rigidbody body = GetComponent<Rigidbody>();
        body.AddForce(new Vector3(300, 0, 0));
        
        // Pushes +x on every physics step until the leftover -x speed is nearly gone, so the car
        // does not slide on past the corner.
        if (body.velocity.x > -0.1)
        {
            needBrakeRight = false;
        }
    }

    public void brakeForward()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        body.AddForce(new Vector3(0, 0, -300));
        if (body.velocity.z < 0.1)
        {
            needBrakeForward = false;
        }
    }

    public void invisibleName() {
        this.transform.Find("CarName").gameObject.SetActive(false);
    }
	
	void Update () {

        if (destRotation >= 0)
        {
            // At 60 fps this closes about 8% of the remaining angle per frame and snaps once
            // within 1 degree; for example, going from 0 toward 90 moves about 7.5 degrees on the
            // first frame.
            carRotation = Mathf.Lerp(carRotation, destRotation, Time.deltaTime * 5);
            if (Mathf.Abs(carRotation - destRotation) < 1)
            {
                carRotation = destRotation;
                destRotation = -1;
            }
        }

        if (forward)
        {
            if (target != null)
            {
                Vector3 pos = this.transform.position;
                // On a -x leg only the x distance counts, so the corner fires as the car reaches
                // the waypoint's x, whatever its z.
                if (Mathf.Abs(pos.x - target.position.x) < 5)
                {
                    this.changeDirection();
                }
            }
        }
        else {
            if (target != null)
            {
                Vector3 pos = this.transform.position;
                if (Mathf.Abs(pos.z - target.position.z) < 5)
                {
                    this.changeDirection();
                }
            }
        }
	}

    void FixedUpdate() {
        if (GameData.Instance.startMove)
        {
            invisibleName();
            Rigidbody body = GetComponent<Rigidbody>();
            if (target != null)
            {                
                // Pushes only while the speed along -x and along +z are both under 30, so the push
                // stops once either one passes 30.
                if (body.velocity.x > -30 && body.velocity.z < 30)
                {
                    int changeX = 0;
                    if (speedX != 0) {                        
                        // Random.Range with ints excludes the upper bound, so the jitter runs from
                        // -10 to 9, and only on the axis being driven.
                        changeX = Random.Range(-10, 10);
                    }
                    int changeZ = 0;
                    if (speedZ != 0){                        
                        changeZ = Random.Range(-10, 10);
                    }
                    int changeY = 0;
                    // Pushes back against vertical speed beyond 5 in either direction.
                    if (body.velocity.y > 5)
                    {
                        changeY = -400;
                    }
                    else if (body.velocity.y < -5)
                    {
                        changeY = 400;
                    }
                    else {
                        changeY = 0;
                    }
                    body.AddForce(new Vector3(speedX + changeX, changeY, speedZ + changeZ));                    
                }
            }
            // Sets the yaw on every physics step, so collisions cannot turn the car off its
            // heading.
            transform.rotation = Quaternion.Euler(new Vector3(0, carRotation, 0));                        
        }
        else {
            Rigidbody body = GetComponent<Rigidbody>();
            // Holds the car still until the race starts; the braking below runs either way.
            body.velocity = new Vector3(0, 0, 0);
        }

        if (needBrakeRight) {
            brakeRight();
        }

        if (needBrakeForward) {
            brakeForward();
        }
    }
}
