/*
 * Makes a visible wheel follow its WheelCollider. FixedUpdate spins and steers the wheel, works
 * out a slip amount from sideways slip, wheelspin and braking, and grows a tire-mark mesh while
 * that slip lasts, with a matching screech sound. Update sets the wheel's height and camber from
 * the suspension, drives sparks from a popped rim and plays a landing sound. PopTire and FixTire
 * swap the wheel between tire and rim sizes and grip. The mark lists, skidTimer, curMark and
 * skidding are shared between these steps, and a mark lasts until a fixed step ends with skidding
 * false.
 */
using UnityEngine;
using System.Collections;
using System;
using Random = UnityEngine.Random;

public class CarWheelScript : MonoBehaviour
{
    float delta;
    float fixedDelta;
    public WheelCollider wheelCol;
    /// <summary>
    /// Yaw offset between the parent and this wheel at Start. FixedUpdate adds it back onto the
    /// collider's steer angle, so the wheel keeps its authored rest yaw.
    /// </summary>
    float steerDelta;
    public Transform car;
    bool skidding;
    Transform curMark;
    Mesh tireMesh;
    /// <summary>
    /// Working copies of the current mark mesh. Each step adds a pair of vertices, one on each side
    /// of the contact point, so a vertex's pair index is its index divided by two.
    /// </summary>
    ArrayList tireVerts = new ArrayList();
    ArrayList tireTris = new ArrayList();
    ArrayList tireuv = new ArrayList();
    ArrayList tireCol = new ArrayList();
    TireMarkScript curMarkScript;
    MeshFilter curMarkMesh;
    public bool doesSkid = true;
    /// <summary>
    /// Countdown in fixedDelta units. While it is above zero, no new vertex pair is added and only
    /// the newest pair is moved to the contact.
    /// </summary>
    float skidTimer;
    Transform curTireObj;
    bool curuv;
    /// <summary>
    /// Index of the first vertex that gets the fading alpha ramp. It moves up by two each time the
    /// oldest quad is trimmed.
    /// </summary>
    int alphaLength;
    bool fading;
    float slip;
    float forwardSkid;
    public AudioSource screech;
    AudioClip screechClip;
    float width;
    float wheelRot;
    /// <summary>
    /// Target spin rate that wheelRot eases toward; wheelLerpAmount is how fast it eases.
    /// </summary>
    float wheelLerp;
    float wheelLerpAmount;
    CarWheelColScript wheelScript;
    WheelEnhance wideEnhance;
    WheelEnhance vertEnhance;
    [NonSerialized]
    public VehicleParent carScript;
    int tireMarkQuality;
    public int suspensionType;
    public float camberFactor;
    public bool isSmooth;
    public bool popped;
    float poppedRadius;
    public Transform tire;
    Vector3 normDir;
    Vector3 normQuat;
    ParticleSystem spark;
    SparkScript sparkScr;
    [NonSerialized]
    public Vector3 sparkPos;
    [NonSerialized]
    public Quaternion sparkRot;
    public AudioSource popSound;
    public AudioSource hitSnd;
    float targetPitch = 1;
    float dirDot = 1;
    public AudioClip[] tireSnd;
    public AudioClip rimSnd;
    public AudioClip rimScrape;
    bool wasGrounded;
    float airTime;

    void Start()
    {
        // Must be read before any steering is applied, because FixedUpdate later overwrites the
        // local yaw from this offset.
        steerDelta = transform.parent.localEulerAngles.y - transform.localEulerAngles.y;

        wheelScript = wheelCol.GetComponent<CarWheelColScript>();

        wideEnhance = wheelScript.wideCol.GetComponent<WheelEnhance>();
        vertEnhance = wheelScript.vertCol.GetComponent<WheelEnhance>();

        carScript = car.GetComponent<VehicleParent>();

        tireMarkQuality = ControlScript.tireMarkQuality;

        width = wheelScript.width;
        poppedRadius = wheelScript.poppedRadius;

        if(spark)
        {
            // The SparkScript sits on the particle system's parent and is pointed at this wheel,
            // so both objects must exist in that layout when spark is assigned.
            sparkScr = spark.transform.parent.GetComponent<SparkScript>();
            sparkScr.target = transform;
        }

        if(screech)
            screechClip = screech.clip;
        else
            doesSkid = false;

        // Two-wheel vehicles that are not single-axle fall to the default camber case, which keeps
        // camber at zero.
        if(carScript.wheels.Length < 3 && !carScript.singleAxle)
            suspensionType = 0;

        if(PlayerPrefs.GetInt("AudioLevel") == 0)
        {
            hitSnd.gameObject.SetActive(false);
            popSound.gameObject.SetActive(false);
            screech.gameObject.SetActive(false);
        }

        //Reset wheels position if the car is a mp remote car
        if(car.tag != "PlayerCar" && ControlScript.Instance.multiPlayer)
        {
            // Turning the component off stops Update and FixedUpdate for remote cars, so their
            // wheels only get this one-time height offset and lose their effect objects.
            enabled = false;
        
            if (car.name == "playerCar(Clone)")
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.2f,
                                                      transform.localPosition.z);
            }
        
            if (car.name == "PhotonLimo(Clone)")
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.1f,
                                                      transform.localPosition.z);
            }
        
            if (car.name == "PhotonMini(Clone)")
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.2f,
                                                      transform.localPosition.z);
            }
        
            if (car.name == "PhotonMonsterTruck(Clone)")
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.6f,
                                                      transform.localPosition.z);
            }
        
            if (car.name == "Photon3Wheeler(Clone)")
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.2f,
                                                      transform.localPosition.z);
            }

            transform.gameObject.transform.Find("particleparent").gameObject.SetActive(false);
            transform.gameObject.transform.Find("hitsnd").gameObject.SetActive(false);
            transform.gameObject.transform.Find("screechsnd").gameObject.SetActive(false);
            transform.gameObject.transform.Find("popsnd").gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        fixedDelta = ControlScript.fixedDelta;

        skidding = false;
        // Clamped at zero because the mark code tests skidTimer == 0 exactly.
        skidTimer = Mathf.Max(0, skidTimer - fixedDelta);

        if(!wheelCol.isGrounded)
            airTime += fixedDelta;
        else
            airTime = 0;

        WheelHit hitval;
        wheelCol.GetGroundHit(out hitval);

        forwardSkid = 0;

        // True unless this is an e-brake wheel and the e-brake button is held, in which case the
        // else branch stops the spin.
        if(Mathf.Abs(wheelCol.rpm) > 1 && (!wheelScript.ebrake || (!carScript.ebrakeButton && wheelScript.ebrake)))
        {
            // The wheel rolls faster than torque pushes it, so it spins from rpm alone. Example:
            // rpm 415 with fixedDelta 1 gives wheelLerp = -415 / 20.75 * (1 * (5 - 4)) = -20.
            if(Mathf.Abs(wheelCol.rpm) > Mathf.Abs(wheelCol.motorTorque))
            {
                wheelLerp = -wheelCol.rpm / 20.75f * (fixedDelta * (5 - fixedDelta * 4));
                wheelLerpAmount = 0.5f;

                forwardSkid = 0;
            }
            else
            {
                // Wheelspin against the direction of travel, either reversing while drive is
                // applied or moving forward in manual reverse gear. The sideways-speed test keeps
                // this from applying while the car slides.
                if(Mathf.Abs(carScript.sideSpeed) < Mathf.Abs(carScript.forwardSpeed) * 0.5f
                   && ((carScript.forwardSpeed < 0 && carScript.drive > 0 && wheelScript.driven) || (carScript.forwardSpeed > 0 && carScript.drive > 0 && carScript.gear == -1 && !carScript.autoShift && wheelScript.driven)))
                {
                    wheelLerp = -wheelCol.motorTorque / (5 * (carScript.autoShift ? 1 : Mathf.Abs(carScript.gear))) * Mathf.Abs(carScript.accelConstant * 0.5f) * (fixedDelta * (5 - fixedDelta * 4));
                    wheelLerpAmount = 0.1f;

                    if(Mathf.Abs(carScript.accelConstant) > 0.5f && wheelScript.driven)
                        forwardSkid = 20 * Mathf.Clamp(Mathf.Abs(carScript.accelConstant) - 0.5f, 0, 0.5f);
                }
                else if(wheelCol.isGrounded)
                {
                    wheelLerp = -wheelCol.motorTorque / (3 * (carScript.autoShift ? 1 : Mathf.Abs(carScript.gear))) * Mathf.Abs(carScript.accelConstant) * (fixedDelta * (5 - fixedDelta * 4));
                    wheelLerpAmount = 0.1f;

                    if(Mathf.Abs(carScript.accelConstant) > 0.5f && wheelScript.driven)
                        forwardSkid = 20 * Mathf.Clamp(Mathf.Abs(carScript.accelConstant) - 0.5f, 0, 0.5f);
                }
            }
        }
        else
        {
            wheelLerp = 0;

            wheelLerpAmount = 0.5f;
        }

        if(wheelScript.driven && !wheelCol.isGrounded)
        {
            if(!wheelScript.ebrake || (!carScript.ebrakeButton && wheelScript.ebrake))
            {
                // A driven wheel in the air spins to whichever is larger in size, the throttle
                // (signed by gear under manual shifting) or the current target.
                wheelLerp = (Mathf.Abs(carScript.accelConstant) > Mathf.Abs(wheelLerp)) ? carScript.accelConstant * (carScript.autoShift ? 1 : Mathf.Sign(carScript.gear)) : wheelLerp;
                wheelLerpAmount = 0.5f;
            }
        }

        if(carScript.ebrakeButton && wheelScript.ebrake && Mathf.Abs(carScript.forwardSpeed) > 0.01f)
           forwardSkid = Mathf.Clamp(Mathf.Abs(carScript.forwardSpeed), 0, 10);
        
        if(carScript.inWater && !wheelCol.isGrounded)
        {
            // Precedence groups this as (driven wheel with no throttle or no ignition) or any
            // undriven wheel. Those wheels ease to a stop very slowly while airborne in water.
            if((carScript.accelInput == 0 || !carScript.ignition) && wheelScript.driven || !wheelScript.driven)
            {
                if(!wheelScript.ebrake || (!carScript.ebrakeButton && wheelScript.ebrake))
                {
                    wheelLerp = 0;
                    wheelLerpAmount = 0.01f;
                }
            }
        }

        // Spin rate is smoothed and then applied as a roll around the wheel's local z axis.
        wheelRot = Mathf.Lerp(wheelRot, wheelLerp, wheelLerpAmount * fixedDelta);

        transform.Rotate(0, 0, wheelRot * fixedDelta);

        // Steering is applied only after spawnTime passes 50. Inverted wheels subtract steerDelta
        // and others add it.
        if(carScript.spawnTime > 50)
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, wheelCol.steerAngle - steerDelta * ((wheelScript.invert) ? 1 : -1), transform.localEulerAngles.z);

        // Heavy braking makes skid marks only on vehicles with more than two wheels or a single
        // axle, and only while moving faster than 0.5.
        if(wheelCol.brakeTorque > 70 * carScript.brake)
        {
            if(carScript.wheels.Length > 2 || carScript.singleAxle)
            {
               if(car.rigidbody.velocity.magnitude > 0.5f)
                  forwardSkid = Mathf.Min(wheelCol.brakeTorque * 0.1f, 10);
            }
        }

        if(carScript.slip > 0 && wheelScript.driven)
            forwardSkid = carScript.slip;

        if(Mathf.Abs(hitval.sidewaysSlip) > 1 || forwardSkid > 0)
        {
            // Each source is weighted 0.05 alone and 0.025 when both are present. Example:
            // sideways slip 4 with no forward skid gives a target of 0.2; sideways 4 with forward
            // skid 6 gives 4 * 0.025 + 6 * 0.025 = 0.25. Slip eases toward it at 0.1 * fixedDelta.
            slip = Mathf.Lerp(slip,
                              Mathf.Clamp(Mathf.Abs(hitval.sidewaysSlip), 0, 10) * (0.05f - 0.025f * Mathf.Abs(Math.Sign(forwardSkid))) 
                              + forwardSkid * (0.05f - 0.025f * Mathf.Abs(Math.Sign(Mathf.RoundToInt(hitval.sidewaysSlip)))),
                              0.1f * fixedDelta);
        }
        else
            slip = Mathf.Lerp(slip, 0, 0.1f * fixedDelta);

        if(slip > 0.01f)
        {
            skidding = true;

            //Disable skid marks for this vehicle on the lowest quality level
            if(QualitySettings.GetQualityLevel() == 0 && ControlScript.currentVehicleStatic == 11)
                skidding = false;
        }
        
        if(!wheelCol.isGrounded || !doesSkid)
        {
            skidding = false;
            if(screech)
                screech.enabled = false;
        }
        else
            screech.enabled = true;

        // New vertex pairs are added only when the timer has run out. Between pairs, the block
        // near the end of FixedUpdate stretches the newest pair instead.
        if(skidding && skidTimer == 0)
        {
            // The mark narrows when the car slides sideways to the wheel's heading, but not below
            // 0.7 of its width (0.3 on a rim).
            dirDot = Mathf.Max(((popped) ? 0.3f : 0.7f), Mathf.Abs(Vector3.Dot(car.rigidbody.velocity.normalized, wheelCol.transform.forward)));

            normDir = carScript.norm.transform.TransformDirection(new Vector3(carScript.sideSpeed, 0, carScript.forwardSpeed));

            if(!screech.isPlaying && screech.gameObject.activeSelf)
            {
                screech.Play();
                // Playback starts at a random point so several wheels do not screech in sync.
                screech.time = Random.Range(0, screech.clip.length);
            }

            // The clamp is stored back into slip, so volume targets at most 1 and pitch targets at
            // most 1.5.
            slip = Mathf.Clamp(slip, 0, 0.5f);

            screech.enabled = true;

            screech.volume = Mathf.Lerp(screech.volume, slip * 2, Mathf.Max(0.1f, slip) * fixedDelta) * Mathf.Max(0.3f, carScript.volumeFactor * 0.9f);
            targetPitch = Mathf.Lerp(targetPitch, 0.5f + slip * 2, 0.1f * fixedDelta);
            screech.pitch = targetPitch * Time.timeScale;

            if(!curMark)
            {
                // Being skidding means the wheel is grounded, so hitval holds a collider. The mark
                // is parented to it so it moves with that surface.
                curTireObj = hitval.collider.transform;
                curMark = Instantiate(ControlScript.Instance.tireMarkObject, wheelCol.transform.position + wheelCol.transform.up * -wheelCol.radius, Quaternion.identity) as Transform;
                curMark.parent = curTireObj;

                curMarkScript = curMark.GetComponent<TireMarkScript>();
                curMarkMesh = curMark.GetComponent<MeshFilter>();

                if(popped)
                {
                    curMark.renderer.material = curMarkScript.rimMaterial;
                    screech.clip = rimScrape;
                    width = wheelScript.rimWidth;
                }
                else
                {
                    curMarkScript.isSmooth = isSmooth;
                    screech.clip = screechClip;
                    width = wheelScript.width;
                }

                // Each mark gets its own mesh, which stays on the mark object after this wheel
                // lets go of it.
                curMarkMesh.mesh = new Mesh();
                tireMesh = curMarkMesh.mesh;

                tireVerts = new ArrayList();
                tireuv = new ArrayList();
                tireCol = new ArrayList();

                // Rotating the travel direction 90 degrees about the ground normal gives the
                // sideways axis across the track, in the mark's local space.
                normQuat = curMark.InverseTransformDirection(Quaternion.AngleAxis(90, hitval.normal) * normDir.normalized).normalized;

                // The first pair sits 0.02 above the ground and is offset to each side by width *
                // dirDot. It has no triangles until the next pair arrives.
                tireVerts.Add(carScript.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(hitval.point + hitval.normal * 0.02f) + normQuat * width * dirDot);
                tireVerts.Add(carScript.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(hitval.point + hitval.normal * 0.02f) + normQuat * -width * dirDot);

                tireuv.Add(new Vector2(0, 0));
                tireuv.Add(new Vector2(1, 1));

                tireCol.Add(new Color(255, 255, 255, slip));
                tireCol.Add(new Color(255, 255, 255, slip));

                curuv = true;
            }
            else
            {
                normQuat = curMark.InverseTransformDirection(Quaternion.AngleAxis(90, hitval.normal) * normDir.normalized).normalized;

                // A tire that popped or was fixed since the mark began ends it, so the next mark
                // starts with the right material and clip.
                if(popped && screech.clip != rimScrape || !popped && screech.clip == rimScrape)
                    skidding = false;
                
                // A change of surface or a very long mark also ends it. Example: tireMarkLength 30
                // ends the mark after more than 300 pairs. The pair added below is still written
                // before the mark is closed at the end of this step.
                if(curTireObj != hitval.collider.transform || tireVerts.Count * 0.5f > Mathf.Max(ControlScript.tireMarkLength, 30) * 10)
                    skidding = false;

                // Vertices, triangles and UVs are reloaded from the mesh. tireCol keeps its own
                // list across steps.
                tireVerts = new ArrayList(tireMesh.vertices);
                tireTris = new ArrayList(tireMesh.triangles);
                tireuv = new ArrayList(tireMesh.uv);

                tireMesh.vertices.CopyTo(tireVerts.ToArray(), 0);
                tireMesh.triangles.CopyTo(tireTris.ToArray(), 0);
                tireMesh.uv.CopyTo(tireuv.ToArray(), 0);
                tireMesh.colors.CopyTo(tireCol.ToArray(), 0);

                tireVerts.Add(carScript.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(hitval.point + hitval.normal * 0.02f) + normQuat * width * dirDot);
                tireVerts.Add(carScript.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(hitval.point + hitval.normal * 0.02f) + normQuat * -width * dirDot);

                // With n vertices after the append, the new pair is n-2 and n-1 and the previous
                // pair is n-4 and n-3. These two triangles join them into a quad. Example: at n =
                // 4 the triangles are (2,0,1) and (2,1,3).
                tireTris.Add(tireVerts.Count - 2);
                tireTris.Add(tireVerts.Count - 4);
                tireTris.Add(tireVerts.Count - 3);
                tireTris.Add(tireVerts.Count - 2);
                tireTris.Add(tireVerts.Count - 3);
                tireTris.Add(tireVerts.Count - 1);

                // The second UV coordinate flips with each pair, so the texture repeats along the
                // strip.
                if (!curuv)
                {
                    tireuv.Add(new Vector2(0, 0));
                    tireuv.Add(new Vector2(1, 1));
                    curuv = true;
                }
                else
                {
                    tireuv.Add(new Vector2(0, 1));
                    tireuv.Add(new Vector2(1, 0));

                    curuv = false;
                }

                tireCol.Add(new Color(255, 255, 255, slip));
                tireCol.Add(new Color(255, 255, 255, slip));

                // Fading starts ten pairs before the trim length. Example: with length 30, fading
                // starts at 21 pairs and trimming at 31.
                if(tireVerts.Count * 0.5f > Mathf.Max(ControlScript.tireMarkLength, 30) - 10)
                    fading = true;

                if(fading)
                {
                    // Alpha ramp over the eleven oldest visible pairs, from 0 up to 0.45 in steps.
                    // Min only lowers alpha, so faint newer parts stay faint.
                    tireCol[alphaLength + 00] = new Color(255, 255, 255, Mathf.Min(0, ((Color)tireCol[alphaLength + 00]).a));
                    tireCol[alphaLength + 01] = new Color(255, 255, 255, Mathf.Min(0, ((Color)tireCol[alphaLength + 01]).a));
                    tireCol[alphaLength + 02] = new Color(255, 255, 255, Mathf.Min(0.01f, ((Color)tireCol[alphaLength + 02]).a));
                    tireCol[alphaLength + 03] = new Color(255, 255, 255, Mathf.Min(0.01f, ((Color)tireCol[alphaLength + 03]).a));
                    tireCol[alphaLength + 04] = new Color(255, 255, 255, Mathf.Min(0.05f, ((Color)tireCol[alphaLength + 04]).a));
                    tireCol[alphaLength + 05] = new Color(255, 255, 255, Mathf.Min(0.05f, ((Color)tireCol[alphaLength + 05]).a));
                    tireCol[alphaLength + 06] = new Color(255, 255, 255, Mathf.Min(0.1f, ((Color)tireCol[alphaLength + 06]).a));
                    tireCol[alphaLength + 07] = new Color(255, 255, 255, Mathf.Min(0.1f, ((Color)tireCol[alphaLength + 07]).a));
                    tireCol[alphaLength + 08] = new Color(255, 255, 255, Mathf.Min(0.15f, ((Color)tireCol[alphaLength + 08]).a));
                    tireCol[alphaLength + 09] = new Color(255, 255, 255, Mathf.Min(0.15f, ((Color)tireCol[alphaLength + 09]).a));
                    tireCol[alphaLength + 10] = new Color(255, 255, 255, Mathf.Min(0.2f, ((Color)tireCol[alphaLength + 10]).a));
                    tireCol[alphaLength + 11] = new Color(255, 255, 255, Mathf.Min(0.2f, ((Color)tireCol[alphaLength + 11]).a));
                    tireCol[alphaLength + 12] = new Color(255, 255, 255, Mathf.Min(0.25f, ((Color)tireCol[alphaLength + 12]).a));
                    tireCol[alphaLength + 13] = new Color(255, 255, 255, Mathf.Min(0.25f, ((Color)tireCol[alphaLength + 13]).a));
                    tireCol[alphaLength + 14] = new Color(255, 255, 255, Mathf.Min(0.3f, ((Color)tireCol[alphaLength + 14]).a));
                    tireCol[alphaLength + 15] = new Color(255, 255, 255, Mathf.Min(0.3f, ((Color)tireCol[alphaLength + 15]).a));
                    tireCol[alphaLength + 16] = new Color(255, 255, 255, Mathf.Min(0.35f, ((Color)tireCol[alphaLength + 16]).a));
                    tireCol[alphaLength + 17] = new Color(255, 255, 255, Mathf.Min(0.35f, ((Color)tireCol[alphaLength + 17]).a));
                    tireCol[alphaLength + 18] = new Color(255, 255, 255, Mathf.Min(0.4f, ((Color)tireCol[alphaLength + 18]).a));
                    tireCol[alphaLength + 19] = new Color(255, 255, 255, Mathf.Min(0.4f, ((Color)tireCol[alphaLength + 19]).a));
                    tireCol[alphaLength + 20] = new Color(255, 255, 255, Mathf.Min(0.45f, ((Color)tireCol[alphaLength + 20]).a));
                    tireCol[alphaLength + 21] = new Color(255, 255, 255, Mathf.Min(0.45f, ((Color)tireCol[alphaLength + 21]).a));
                }

                if(tireVerts.Count * 0.5f > Mathf.Max(ControlScript.tireMarkLength, 30))
                {
                    // Removes the oldest quad's six indices. Its vertices stay in the list, and
                    // the alpha ramp moves along by one pair.
                    tireTris.RemoveAt(0);
                    tireTris.RemoveAt(0);
                    tireTris.RemoveAt(0);
                    tireTris.RemoveAt(0);
                    tireTris.RemoveAt(0);
                    tireTris.RemoveAt(0);

                    alphaLength += 2;
                }
            }

            if(tireVerts.Count > 0)
            {
                tireMesh.vertices = (Vector3[])tireVerts.ToArray(typeof(Vector3));
                tireMesh.triangles = (int[])tireTris.ToArray(typeof(int));
                tireMesh.uv = (Vector2[])tireuv.ToArray(typeof(Vector2));
                tireMesh.colors = (Color[])tireCol.ToArray(typeof(Color));
                
                tireMesh.RecalculateNormals();
                
                // A larger tireMarkQuality value waits longer between pairs, which gives fewer and
                // longer segments.
                skidTimer = ControlScript.tireMarkQuality;
            }
        }

        if(!skidding && curMark)
        {
            // Hands the finished mesh over to the mark object and resets all per-mark state and
            // the screech, so the next skid starts a new mark.
            curMarkScript.done = true;
            curMark = null;
            curTireObj = null;

            tireMesh = null;
            tireVerts.Clear();
            tireTris.Clear();
            tireuv.Clear();
            tireCol.Clear();

            skidTimer = 0;

            curuv = false;
            alphaLength = 0;
            fading = false;

            screech.volume = 0;
            screech.enabled = false;

            screech.pitch = Time.timeScale;
            targetPitch = Time.timeScale;
            screech.Stop();
        }

        // Clears leftover state when no mark object is referenced but the lists still hold data.
        if(!skidding && !curMark && tireVerts.Count > 0)
        {
            curTireObj = null;

            tireVerts.Clear();
            tireTris.Clear();
            tireuv.Clear();
            tireCol.Clear();

            skidTimer = 0;

            curuv = false;
            alphaLength = 0;
            fading = false;

            screech.volume = 0;
            screech.enabled = false;

            screech.pitch = Time.timeScale;
            targetPitch = Time.timeScale;
            screech.Stop();
        }

        if(skidding && skidTimer > 0 && tireVerts.Count > 2 && wheelCol.isGrounded && curMark)
        {
            // Between new pairs, the newest pair follows the current contact point, nudged
            // slightly ahead along the travel direction, so the mark's head keeps up with the
            // wheel.
            tireMesh = curMarkMesh.mesh;

            tireVerts[tireVerts.Count - 2] = carScript.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(hitval.point + normDir * 0.02f * fixedDelta + hitval.normal * 0.02f) + normQuat * width * dirDot;
            tireVerts[tireVerts.Count - 1] = carScript.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(hitval.point + normDir * 0.02f * fixedDelta + hitval.normal * 0.02f) + normQuat * -width * dirDot;

            tireMesh.vertices = (Vector3[])tireVerts.ToArray(typeof(Vector3));

            tireMesh.RecalculateNormals();
            tireMesh.RecalculateBounds();
        }
    }

    // Update is called once per frame
    void Update()
    {
        delta = ControlScript.delta;

        // Applies the camber that the previous frame's suspension switch computed.
        transform.localEulerAngles = new Vector3(wheelScript.camber, transform.localEulerAngles.y, transform.localEulerAngles.z);

        RaycastHit hit;
        Ray collidecast = new Ray(wheelCol.transform.position, -wheelCol.transform.up);

        WheelHit hitval;
        if(wheelCol.GetGroundHit(out hitval))
        {
            if(hitval.collider.transform.tag == "Spikes" && !popped && tire)
                PopTire();

            // Places the wheel where the ray meets the ground, and never above its rest position.
            // Example: hit distance 0.6 with radius 0.4 gives y = -0.2.
            if(hitval.collider.Raycast(collidecast, out hit, wheelCol.suspensionDistance + wheelCol.radius))
                transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Min(0, -(hit.distance - wheelCol.radius)), transform.localPosition.z);

            if(spark)
            {
                if(popped && skidding)
                {
                    // Sparks happen only for a popped rim that is skidding and moving. Their pose
                    // is exposed through sparkPos and sparkRot, and their lifetime and emission
                    // scale with screech volume and forward speed.
                    if(Mathf.Abs(carScript.forwardSpeed) > 0 || Mathf.Abs(carScript.sideSpeed) > 0)
                    {
                        sparkPos = hitval.point;
                        sparkRot = Quaternion.LookRotation(carScript.otherVelocity.normalized + 
                                                           carScript.norm.TransformDirection(new Vector3(carScript.sideSpeed, 0, carScript.forwardSpeed)).normalized, 
                                                           wheelCol.transform.up);

                        spark.startLifetime = screech.volume * Mathf.Min(2, Mathf.Abs(carScript.forwardSpeed * 0.1f));
                        spark.emissionRate = Mathf.Max(30, 200 * screech.volume * Mathf.Min(1, Mathf.Abs(carScript.forwardSpeed * 0.1f)));

                        if(!spark.isPlaying)
                            spark.Play();
                    }
                    else if(!spark.isStopped)
                    {
                        spark.Stop();   
                        spark.Clear();
                    }
                }
                else if(!spark.isStopped)
                {
                    spark.Stop();
                    spark.Clear();
                }
            }
        }
        else
        {
            // In the air, the wheel eases down toward full suspension droop.
            transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, -wheelCol.suspensionDistance, 0.05f * delta), transform.localPosition.z);

            if(spark && !spark.isStopped)
                spark.Stop();
        }

        switch(suspensionType)
        {
            case 1:
                // Camber grows as the wheel drops. Example: suspensionDistance 0.5 and
                // camberFactor 0 give 0 at y = 0 and 20 at y = -0.5.
                wheelScript.camber = (wheelCol.suspensionDistance - transform.localPosition.y) * (40 + camberFactor) - (20 + camberFactor);
            break;
                
            case 2:
                // Camber runs the other way. With suspensionDistance 0.5 it gives 0 at y = 0 and
                // -15 at y = -0.5.
                wheelScript.camber = (wheelCol.suspensionDistance - transform.localPosition.y) * -30 + 15;
            break;

            case 3:
            default:
                wheelScript.camber = 0;
			break;
        }

        if(wheelScript.wideCol && wheelScript.vertCol)
        {
            wheelScript.wideCol.transform.localPosition = new Vector3(wheelScript.wideCol.transform.localPosition.x, transform.localPosition.y, wheelScript.wideCol.transform.localPosition.z);
            // The vertical collider follows the wheel height and is moved half its height along
            // the cambered up direction.
            wheelScript.vertCol.transform.localPosition = new Vector3(transform.localPosition.x - Mathf.Sin(wheelScript.camber * Mathf.Deg2Rad) * (wheelScript.vertCol.height * 0.5f), 
                                                                      transform.localPosition.y + Mathf.Cos(wheelScript.camber * Mathf.Deg2Rad) * (wheelScript.vertCol.height * 0.5f),
                                                                      wheelScript.vertCol.transform.localPosition.z);
        }

        // Plays the landing sound on the first grounded frame after more than 50 fixedDelta units
        // in the air.
        if(wheelCol.isGrounded && !wasGrounded && hitSnd && airTime > 50)
        {
            if(popped)
                hitSnd.clip = rimSnd;
            else
                hitSnd.clip = tireSnd[Mathf.RoundToInt(Random.Range(0, tireSnd.Length))];

            if(hitSnd.gameObject.activeSelf)
                hitSnd.Play();

            hitSnd.volume = Mathf.Clamp01(carScript.velMag * 0.1f) * 0.7f;
            // Pitch is set from the volume before volumeFactor is applied. Example: velMag 5 gives
            // volume 0.35 and pitch 0.74 at time scale 1.
            hitSnd.pitch = 0.6f + hitSnd.volume * 0.4f * Time.timeScale;

            hitSnd.volume *= carScript.volumeFactor;
        }

        wasGrounded = wheelCol.isGrounded;

        if(ControlScript.Instance.multiPlayer && RandomMatchmaker.repairTires)
            FixTire();
    }

    void PopTire()
    {
        // Needs a tire object and a pop sound to pop at all, and pops only once until FixTire
        // runs.
        if(!popped && tire && popSound)
        {
            popped = true;

            wheelCol.radius = poppedRadius;

            if(wheelScript.wideCol && wheelScript.vertCol)
            {
                wheelScript.wideCol.height = wideEnhance.poppedHeight;
                wheelScript.vertCol.height = vertEnhance.poppedHeight;

                wheelScript.wideCol.radius = wideEnhance.poppedRadius;
                wheelScript.vertCol.radius = vertEnhance.poppedRadius;

                wheelScript.vertCol.transform.localPosition = new Vector3(wheelScript.vertCol.transform.localPosition.x, poppedRadius * 0.5f, wheelScript.vertCol.transform.localPosition.z);

                // Called again after the collider sizes change, then bounciness is set to zero for
                // the rim.
                wideEnhance.Start();
                vertEnhance.Start();

                wideEnhance.mat.bounciness = 0;
                vertEnhance.mat.bounciness = 0;
            }

            wheelScript.grip = 0.4f;
            wheelScript.sideGrip = 0.4f;

            // Hiding the tire mesh leaves the rim visible. The next skid step sees the clip
            // mismatch and starts a rim mark.
            tire.gameObject.SetActive(false);

            skidding = false;

            if(popSound.gameObject.activeSelf)
                popSound.Play();

            popSound.pitch = Time.timeScale;
            popSound.volume = carScript.volumeFactor;
        }
    }

    public void FixTire()
    {
        if(popped && tire)
        {
            popped = false;
            
            wheelCol.radius = wheelScript.initialRadius;
            
            if(wheelScript.wideCol && wheelScript.vertCol)
            {
                // Rebuilds the collider sizes from the tire width and the restored radius: the
                // wide collider is twice the radius tall, and the vertical one is one radius tall
                // and centred at half the radius.
                wheelScript.wideCol.radius = wheelScript.width;
                wheelScript.vertCol.radius = wheelScript.width;
                
                wheelScript.wideCol.height = wheelCol.radius * 2;
                wheelScript.vertCol.height = wheelCol.radius;
                
                wheelScript.vertCol.transform.localPosition = new Vector3(wheelScript.vertCol.transform.localPosition.x, wheelCol.radius * 0.5f, wheelScript.vertCol.transform.localPosition.z);
                
                wideEnhance.Start();
                vertEnhance.Start();
                
                wideEnhance.mat.bounciness = 0.5f;
                vertEnhance.mat.bounciness = 0.5f;
            }
            
            // Restores the grip values saved on the collider script, which PopTire had set to 0.4.
            wheelScript.grip = wheelScript.initialGrip;
            wheelScript.sideGrip = wheelScript.initialSideGrip;
            
            tire.gameObject.SetActive(true);
            
            skidding = false;
        }
    }
}
