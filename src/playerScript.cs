/*
 * Drives a player character through a CharacterController and picks its animations. FixedUpdate
 * turns input into ground movement, slope sliding, jumps and air steering, and Update reads the
 * buttons for leaving boxes and dropping or throwing held objects. animations() chooses the clip
 * each frame; while the character is frozen it also runs the scripted moves. The frozen flag links
 * these parts: enterBox, exitBox, pickupItem and throwItem set it, and the matching branch in
 * animations clears it when its clip nears its end. A box is entered in two steps, enterBox and
 * then enterBoxForRealz called from animations, and boxList and lastParent are stacks that exitBox
 * pops together. A held box or item stays kinematic, and moveBox or moveItem pin it to the
 * handTarget object every physics step.
 */
using System;

[Serializable]
public class playerScript : UnityEngine.MonoBehaviour
{
    UnityEngine.CollisionFlags _collisionFlags;

    /// <summary>
    /// Velocity in world units per second. It is scaled by deltaTime only at the Move call, and its
    /// y part carries jump speed and accumulated gravity from one physics step to the next.
    /// </summary>
    public UnityEngine.Vector3 _moveDirection;

    /// <summary>
    /// Speeds are whole numbers. The backward slowdown in FixedUpdate casts back to int, so walking
    /// backward gives 5 / 1.5 = 3.33, truncated to 3, and running backward gives 8 / 1.5 = 5.33,
    /// truncated to 5.
    /// </summary>
    public int walkSpeed;

    public int runSpeed;

    public int strafeSpeed;

    public int rotateSpeed;

    /// <summary>
    /// Subtracted from _moveDirection.y times deltaTime on every physics step. With the default 20
    /// and a 0.02 s step, the vertical speed drops by 0.4 per step.
    /// </summary>
    public int gravity;

    public float fallTime;

    /// <summary>
    /// Used as the upward speed in units per second given to _moveDirection.y at takeoff, not as a
    /// height. With gravity 20 the rise lasts about 8 / 20 = 0.4 s.
    /// </summary>
    public int jumpHeight;

    public float jumpTime;

    /// <summary>
    /// While true, FixedUpdate skips input-driven movement, Update skips all box and item actions,
    /// and animations runs its scripted-sequence branch instead of input-driven clips.
    /// </summary>
    public bool frozen;

    /// <summary>
    /// Set on the first grounded physics step after a jump, that is, on landing.
    /// </summary>
    public bool queueJumpSound;

    public bool exitingBox;

    public bool pickingUpBox;

    public bool throwingBox;

    public bool pickedUpBox;

    public bool gameBoyJump;

    /// <summary>
    /// Counts Update frames while a box or item is held and resets to 0 when nothing is held. Drop
    /// and throw both require more than 20. The count is raised after the drop checks, so a release
    /// during roughly the first 21 frames after pickup is ignored.
    /// </summary>
    int mouseReleased;

    public bool slideWhenOverSlopeLimit;

    /// <summary>
    /// Sets the slide speed directly, because OrthoNormalize leaves the slide direction at unit
    /// length before it is multiplied by this.
    /// </summary>
    public float slideSpeed;

    /// <summary>
    /// A downward part mixed into the input vector before normalizing, which keeps the controller
    /// pressed onto the ground. Full forward input becomes (0, -0.75, 1), normalized to (0, -0.6,
    /// 0.8), which at walkSpeed 5 gives (0, -3, 4).
    /// </summary>
    public float antiBumpFactor;

    /// <summary>
    /// Start sets this to the controller's slopeLimit minus 0.1 degrees. Ground whose normal tilts
    /// further from straight up than this counts as sliding.
    /// </summary>
    float slideLimit;

    /// <summary>
    /// Length of the downward ray cast from the player's position; Start sets it to 3.
    /// </summary>
    float rayDistance;

    /// <summary>
    /// The last point reported by OnControllerColliderHit. When the short downward ray misses,
    /// FixedUpdate casts its fallback ray from one unit above this point.
    /// </summary>
    UnityEngine.Vector3 contactPoint;

    /// <summary>
    /// Shared by both slope raycasts in FixedUpdate; the sliding branch reads its normal. The
    /// parameter of OnControllerColliderHit has the same name and hides this field inside that
    /// method.
    /// </summary>
    UnityEngine.RaycastHit hit;

    /// <summary>
    /// False while sliding down a steep slope. A jump is allowed only when this is true, so the
    /// player cannot jump off a slide.
    /// </summary>
    bool playerControl;

    /// <summary>
    /// The number of grounded physics steps that Jump must be up before another jump is allowed.
    /// With the default 1, the button has to be released for at least one step between jumps.
    /// </summary>
    public int antiBunnyHopFactor;

    /// <summary>
    /// Counts grounded physics steps with Jump up, and resets to 0 when a jump starts.
    /// </summary>
    int jumpTimer;

    public UnityEngine.Transform _myTransform;

    public UnityEngine.CharacterController _controller;

    public UnityEngine.Transform _boxPosition;

    /// <summary>
    /// Set by pickupBox and cleared by dropBox or throwBox. While it is set, pickupBox and
    /// pickupItem both refuse a new pickup.
    /// </summary>
    public UnityEngine.Transform heldBox;

    /// <summary>
    /// Kept in step with heldBox. FixedUpdate calls moveBox while this is true, and Update checks
    /// it before drop or throw.
    /// </summary>
    public bool holdingBox;

    public bool holdingItem;

    /// <summary>
    /// The carried item, set by pickupItem and cleared by dropItem or throwItem. Its rigidbody and
    /// components are reached through runtime property lookups rather than typed calls.
    /// </summary>
    public UnityEngine.Transform heldItem;

    /// <summary>
    /// True when the last Move in FixedUpdate reported a collision below. The next FixedUpdate uses
    /// it to choose between ground control and air control.
    /// </summary>
    public bool grounded;

    public bool falling;

    /// <summary>
    /// Allows the jump clip to be started. It is cleared once the clip is within 0.47 s of its end,
    /// so later frames stop restarting it, and it is set again on each jump and on landing.
    /// </summary>
    public bool jumpOnce;

    /// <summary>
    /// True from takeoff until the first grounded step. While set, animations skips the run,
    /// backpedal and step clips, so the legs do not run in the air.
    /// </summary>
    public bool dontRunInTheAirAfterJumpingTheBoolean;

    /// <summary>
    /// True while the throw clip plays. FixedUpdate then applies gravity even though frozen is set,
    /// so the player does not hang in midair.
    /// </summary>
    public bool throwing;

    /// <summary>
    /// Set by enterBoxForRealz. While it is set, animations moves the player down and plays "land",
    /// then clears it and unfreezes.
    /// </summary>
    public bool fallingIntoBox;

    /// <summary>
    /// A stack of parent transforms. Awake pushes the starting parent, enterBoxForRealz pushes the
    /// current parent before reparenting into a box, and exitBox restores the top entry and pops
    /// it, so this stack stays one deeper than boxList.
    /// </summary>
    public UnityScript.Lang.Array lastParent;

    /// <summary>
    /// A stack of the box GameObjects the player is inside, with the innermost box on top.
    /// enterBoxForRealz pushes to it and exitBox pops from it.
    /// </summary>
    public UnityScript.Lang.Array boxList;

    /// <summary>
    /// exitBox requires this to be true. exitBox clears it when leaving the last box, and it is set
    /// again when ExitBoxOne is released or a box is entered.
    /// </summary>
    public bool canTeleport;

    public bool canRotate;

    public string ROTATE_RIGHT;

    public string ROTATE_LEFT;

    public string ROTATE_UP;

    public string ROTATE_DOWN;

    public UnityEngine.GameObject ragDoll;

    /// <summary>
    /// Seconds of standing still before the idle clip switches to "idle0".
    /// </summary>
    int timeOutAnimation;

    /// <summary>
    /// Counts up in seconds while no movement clip plays; any movement, jump or rockIdle clip
    /// resets it to 0.
    /// </summary>
    float timeOutAnimationCounter;

    /// <summary>
    /// True from enterBox until enterBoxForRealz's normal branch finishes. While it is set,
    /// animations drives the "cannon" clip and the forward move.
    /// </summary>
    bool enteringBox;

    /// <summary>
    /// The box Transform passed to enterBox. It is stored as object and cast back to Transform when
    /// animations calls enterBoxForRealz.
    /// </summary>
    object boxEntering;

    /// <summary>
    /// Set to true by exitBox and tested through ToBool. animations plays the backflip while it is
    /// set and clears it when the clip nears its end.
    /// </summary>
    object boxExiting;

    /// <summary>
    /// The full 3D distance from the player to the box when enterBox ran. It is stored boxed and
    /// used as the forward speed during the cannon move.
    /// </summary>
    object distanceToBox;

    /// <summary>
    /// Set when a jump starts and cleared on the first grounded step after it. The non-frozen
    /// animation branch plays the jump clip only while this is set.
    /// </summary>
    bool jumping;

    /// <summary>
    /// True during the pickup clip. moveItem skips its work while this is set, because the frozen
    /// branch of animations moves the item instead after 0.2 s of the clip.
    /// </summary>
    bool pickingUpItem;

    bool throwAnimation;

    float airTimes;

    /// <summary>
    /// The full velocity captured at takeoff. Only its x and z are reused, as the base of air
    /// movement.
    /// </summary>
    UnityEngine.Vector3 airDirection;

    /// <summary>
    /// Must be true for Update to drop or throw a held item.
    /// </summary>
    bool canDropSword;

    /// <summary>
    /// While true, every scripted frozen sequence in animations pauses, and the non-frozen movement
    /// clips are skipped.
    /// </summary>
    public bool convoLocked;

    /// <summary>
    /// enterBoxForRealz and exitBox put this material on the "hip" renderer, or the other material
    /// field, depending on the name of the innermost box.
    /// </summary>
    public UnityEngine.Material baseMaterial;

    public UnityEngine.Material gameBoyMaterial;

    /// <summary>
    /// The collider of the innermost entered box. Collisions between the player and this collider
    /// are ignored from enterBox until exitBox leaves that box.
    /// </summary>
    object toIgnore;

    /// <summary>
    /// Unity fills serialized public fields from saved inspector values after construction, so
    /// these assignments act as defaults for new components.
    /// </summary>
    public playerScript() : 
            base()
    {
        this.walkSpeed = 5;
        this.runSpeed = 8;
        this.strafeSpeed = 3;
        this.rotateSpeed = 250;
        this.gravity = 20;
        this.fallTime = 0.5F;
        this.jumpHeight = 8;
        this.jumpTime = 1.5F;
        this.gameBoyJump = true;
        this.slideWhenOverSlopeLimit = true;
        this.slideSpeed = 12F;
        this.antiBumpFactor = 0.75F;
        this.antiBunnyHopFactor = 1;
        this.grounded = true;
        this.jumpOnce = true;
        this.lastParent = new UnityScript.Lang.Array();
        this.boxList = new UnityScript.Lang.Array();
        this.canTeleport = true;
        this.canRotate = true;
        this.ROTATE_RIGHT = "d";
        this.ROTATE_LEFT = "a";
        this.ROTATE_UP = "w";
        this.ROTATE_DOWN = "s";
        this.timeOutAnimation = 3;
        this.canDropSword = true;
    }

    /// <summary>
    /// Runs before Start. It creates the iTween camera-fade overlay that the later fades use,
    /// records the starting parent as the base of lastParent, and caches the transform and
    /// controller.
    /// </summary>
    public virtual void Awake()
    {
        iTween.CameraFadeAdd();
        this.lastParent.push(this.transform.parent);
        this._myTransform = this.transform;
        this._controller = ((UnityEngine.CharacterController)(this.GetComponent(typeof(UnityEngine.CharacterController))));
        this._boxPosition = this.transform.Find("BoxTransform");
    }

    /// <summary>
    /// Sets the slope threshold and the animation layers. For example, a controller slopeLimit of
    /// 45 gives a slideLimit of 44.9.
    /// </summary>
    public virtual void Start()
    {
        this._moveDirection = UnityEngine.Vector3.zero;
        if (((bool)this.rigidbody))
        {
            this.rigidbody.freezeRotation = true;
        }
        UnityEngine.CharacterController charControl = ((UnityEngine.CharacterController)(this.GetComponent(typeof(UnityEngine.CharacterController))));
        this.rayDistance = 3;
        this.slideLimit = (charControl.slopeLimit - 0.1F);
        this.animation.Stop();
        this.animation.SyncLayer(-1);
        // A clip on a higher layer takes precedence over lower layers in Unity's Animation
        // component, so "rockPickUp" on layer 3 overrides "idle" on layer 0 while both play.
        this.animation["rockPickUp"].layer = 3;
        this.animation["idle"].layer = 0;
    }

    /// <summary>
    /// Physics-step movement. Ground and air branches build _moveDirection, then one shared step
    /// applies gravity, moves the controller, records grounding and applies mouse yaw. The carried
    /// object follows the hand after the move in the same step.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Holds the target lean rotation for the "bodyCtrl" child as a boxed value.
        object quaternion = null;
        if (!this.frozen)
        {
            int adjSpeed = default(int);
            UnityEngine.Vector3 norm = default(UnityEngine.Vector3);
            // grounded comes from the previous step's Move, so this branch uses last step's
            // contact.
            if (this.grounded)
            {
                // The first grounded step after a jump counts as the landing and resets the jump
                // state.
                if (this.jumping)
                {
                    this.queueJumpSound = true;
                    this.jumping = false;
                    this.jumpOnce = true;
                    this.dontRunInTheAirAfterJumpingTheBoolean = false;
                }
                bool sliding = false;
                // The slope normal comes from a downward ray of rayDistance from the player. If
                // that ray misses, it comes from a ray cast down from one unit above the last
                // contact point.
                if (UnityEngine.Physics.Raycast(this.transform.position, (-UnityEngine.Vector3
                        .up), out this.hit, this.rayDistance))
                {
                    // This is the angle between the ground normal and straight up. With slideLimit
                    // 44.9, ground tilted 30 degrees is walkable and ground tilted 50 degrees sets
                    // sliding.
                    if ((UnityEngine.Vector3.Angle(this.hit.normal, UnityEngine.Vector3
                            .up) <= this.slideLimit))
                    {
                    }
                    else
                    {
                        sliding = true;
                    }
                }
                else
                {
                    UnityEngine.Physics.Raycast((this.contactPoint + UnityEngine.Vector3
                            .up), (-UnityEngine.Vector3.up), out this.hit);
                    if ((UnityEngine.Vector3.Angle(this.hit.normal, UnityEngine.Vector3
                            .up) <= this.slideLimit))
                    {
                    }
                    else
                    {
                        sliding = true;
                    }
                }
                // Holding Run picks runSpeed; otherwise walkSpeed is used.
                adjSpeed = ((!UnityEngine.Input.GetButton("Run"))
                            ? this.walkSpeed
                            : this.runSpeed);
                // Backward input, meaning a negative vertical axis, divides the speed by 1.5 and
                // truncates the result to an int.
                if ((!(UnityEngine.Input.GetAxis("Vertical") >= 0)))
                {
                    adjSpeed = ((int)(adjSpeed / 1.5F));
                }
                if ((sliding && this.slideWhenOverSlopeLimit))
                {
                    // Builds a downhill direction from the normal. For a normal of (0.866, 0.5,
                    // 0), the start vector is (0.866, -0.5, 0); OrthoNormalize turns it into (0.5,
                    // -0.866, 0), and times slideSpeed 12 that is (6, -10.39, 0).
                    norm = this.hit.normal;
                    this._moveDirection = new UnityEngine.Vector3(norm.x, -norm.y, norm.z);
                    UnityEngine.Vector3.OrthoNormalize(ref norm, ref this._moveDirection);
                    this._moveDirection *= this.slideSpeed;
                    this.playerControl = false;
                }
                else
                {
                    // Normalizing makes diagonal input no faster than straight input. With no
                    // input, (0, -0.75, 0) normalizes to (0, -1, 0), so a standing player is
                    // pushed down at the full current speed.
                    this._moveDirection = new UnityEngine.Vector3(UnityEngine.Input.GetAxis(
                                "Horizontal"), -this.antiBumpFactor, UnityEngine.Input.GetAxis(
                                "Vertical"));
                    this._moveDirection = this._myTransform.TransformDirection(this._moveDirection)
                        .normalized;
                    this._moveDirection *= adjSpeed;
                    this.playerControl = true;
                }
                // The world velocity is turned back into local space to lean the "bodyCtrl" child.
                // Moving forward more than 0.02 while strafing leans it 45 degrees toward the
                // strafe side; otherwise it eases back upright.
                if ((!(this.transform.InverseTransformDirection(this._moveDirection).z
                     <= 0.02F)))
                {
                    quaternion = 0;
                    if ((!(this.transform.InverseTransformDirection(this._moveDirection).x
                         <= 0.02F)))
                    {
                        quaternion = UnityEngine.Quaternion.Euler(0, 45, 0);
                        // Slerp moves a fixed fraction of the way each step. At a 0.02 s step,
                        // deltaTime * 4 covers 8% of the remaining angle.
                        this.transform.Find("bodyCtrl").localRotation = UnityEngine.Quaternion.Slerp(
                                this.transform.Find("bodyCtrl").localRotation, ((UnityEngine.Quaternion)quaternion), (UnityEngine.Time.deltaTime * 4));
                    }
                    else
                    {
                        if ((!(this.transform.InverseTransformDirection(this._moveDirection).x
                             >= -0.02F)))
                        {
                            quaternion = UnityEngine.Quaternion.Euler(0, -45, 0);
                            this.transform.Find("bodyCtrl").localRotation = UnityEngine.Quaternion.Slerp(
                                    this.transform.Find("bodyCtrl").localRotation, ((UnityEngine.Quaternion)quaternion), (UnityEngine.Time.deltaTime * 4));
                        }
                        else
                        {
                            // Straightening uses rate 7 instead of 4, so it returns to upright
                            // faster than it leans.
                            this.transform.Find("bodyCtrl").localRotation = UnityEngine.Quaternion.Slerp(
                                    this.transform.Find("bodyCtrl").localRotation, UnityEngine.Quaternion.identity
                                    , (UnityEngine.Time.deltaTime * 7));
                        }
                    }
                }
                else
                {
                    this.transform.Find("bodyCtrl").localRotation = UnityEngine.Quaternion.Slerp(this
                            .transform.Find("bodyCtrl").localRotation, UnityEngine.Quaternion.identity, (
                                UnityEngine.Time.deltaTime * 7));
                }
                // Holding Jump never repeats a jump, because jumpTimer is reset at takeoff and
                // grows only on steps when Jump is up.
                if ((!UnityEngine.Input.GetButton("Jump")))
                {
                    this.jumpTimer = (this.jumpTimer + 1);
                }
                else
                {
                    if (((this.jumpTimer >= this.antiBunnyHopFactor)
                                && this.playerControl))
                    {
                        this.dontRunInTheAirAfterJumpingTheBoolean = true;
                        // Gravity is applied later in this same step, so with the defaults the
                        // first airborne step already has y = 8 - 0.4 = 7.6.
                        this._moveDirection.y = this.jumpHeight;
                        this.jumpTimer = 0;
                        this.jumping = true;
                        this.jumpOnce = true;
                        this.airDirection = this._moveDirection;
                        this.gameBoyJump = true;
                        // Rewinds the jump clip so the animation starts from its beginning on
                        // every jump.
                        this.animation["jump"].time = 0;
                    }
                }
            }
            else
            {
                // In the air, normalized input times 2 is added to the takeoff velocity. x and z
                // are replaced each step rather than accumulated, so steering changes speed by at
                // most 2 units per second.
                UnityEngine.Vector3 aD = new UnityEngine.Vector3(UnityEngine.Input.GetAxis(
                            "Horizontal"), 0, UnityEngine.Input.GetAxis("Vertical"));
                aD = this._myTransform.TransformDirection(aD).normalized;
                aD *= 2;
                this._moveDirection.x = (this.airDirection.x + aD.x);
                this._moveDirection.z = (this.airDirection.z + aD.z);
            }
            // On the ground, y is rebuilt each step, so gravity only accumulates across
            // consecutive airborne steps.
            this._moveDirection.y -= this.gravity * UnityEngine.Time.deltaTime;
            // Move takes a displacement, so the velocity is scaled by deltaTime. Collision
            // callbacks such as OnControllerColliderHit run during this call.
            this.grounded = ((this._controller.Move(this._moveDirection * UnityEngine.Time.deltaTime)
                                  & UnityEngine.CollisionFlags.Below) != UnityEngine.CollisionFlags.None);
            // Mouse yaw is applied per physics step at 3 degrees per unit of the Mouse X axis.
            this.transform.Rotate(0, (UnityEngine.Input.GetAxis("Mouse X") * 3), 0);
        }
        // While the throw plays frozen, horizontal motion stops but gravity and grounding still
        // update.
        if ((this.throwing && this.frozen))
        {
            this._moveDirection.x = (this._moveDirection.z = 0);
            this._moveDirection.y -= this.gravity * UnityEngine.Time.deltaTime;
            this.grounded = ((this._controller.Move(this._moveDirection * UnityEngine.Time.deltaTime)
                                  & UnityEngine.CollisionFlags.Below) != UnityEngine.CollisionFlags.None);
        }
        // Carried objects are snapped to the hand after the player has moved in this step.
        if (this.holdingItem)
        {
            this.moveItem();
        }
        if (this.holdingBox)
        {
            this.moveBox();
        }
    }

    /// <summary>
    /// Per-frame input for level reloads, box exit and dropping or throwing, followed by animation
    /// selection, which runs whether or not the player is frozen.
    /// </summary>
    public virtual void Update()
    {
        // Home reloads the current level; Delete loads the scene named "RealTitleScreen".
        if (UnityEngine.Input.GetKeyDown("home"))
        {
            UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
        }
        if (UnityEngine.Input.GetKeyDown("delete"))
        {
            UnityEngine.Application.LoadLevel("RealTitleScreen");
        }
        if ((!this.frozen))
        {
            if ((UnityEngine.Input.GetButtonDown("ExitBoxOne") && this.grounded))
            {
                this.exitBox();
            }
            // Releasing ExitBoxOne sets canTeleport again after exitBox cleared it on leaving the
            // last box.
            if ((UnityEngine.Input.GetButtonUp("ExitBoxOne")))
            {
                this.canTeleport = true;
            }
            // Releasing DropBoxOne drops the box when cameraScript's cameraButtonDown property is
            // false and throws it when it is true. After either call holdingBox is false, so the
            // second test cannot also fire.
            if ((this.holdingBox && ((UnityEngine.Input.GetButtonUp("DropBoxOne")
                          && !Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                UnityEngine.GameObject.Find("Main Camera").GetComponent("cameraScript"), "cameraButtonDown")))
                          && this.mouseReleased > 20)))
            {
                this.dropBox();
            }
            if ((this.holdingBox && ((UnityEngine.Input.GetButtonUp("DropBoxOne") 
                          && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                UnityEngine.GameObject.Find("Main Camera").GetComponent("cameraScript"), "cameraButtonDown")))
                          && this.mouseReleased > 20)))
            {
                this.throwBox();
            }
            if ((this.holdingBox || this.holdingItem))
            {
                this.mouseReleased = (this.mouseReleased + 1);
            }
            else
            {
                if ((!this.holdingBox && !this.holdingItem))
                {
                    this.mouseReleased = 0;
                }
            }
            // Items follow the same release rule as boxes, gated by canDropSword and the same
            // counter above 20.
            if ((this.holdingItem && this.canDropSword))
            {
                if ((UnityEngine.Input.GetButtonUp("DropBoxOne")
                     && !Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                             UnityEngine.GameObject.Find("Main Camera").GetComponent("cameraScript"), "cameraButtonDown"))
                     && this.mouseReleased > 20))
                {
                    this.dropItem();
                }
                if ((UnityEngine.Input.GetButtonUp("DropBoxOne")
                     && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                             UnityEngine.GameObject.Find("Main Camera").GetComponent("cameraScript"), "cameraButtonDown"))
                     && this.mouseReleased > 20))
                {
                    this.throwItem();
                }
            }
        }
        // animations is called after the input handling, so state changed by the calls above
        // affects this frame's clip.
        this.animations();
    }

    /// <summary>
    /// While frozen, it sets cameraScript's cameraButtonDown property to false every frame and
    /// hides the renderer of the "Reticule" object's "Image" child.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (this.frozen)
        {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(UnityEngine.GameObject.Find("Main Camera").GetComponent("cameraScript"),
                "cameraButtonDown", false);
            UnityEngine.GameObject.Find("Reticule").transform.Find(
                        "Image").transform.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Copies handTarget's rotation and position onto the held item's rigidbody through runtime
    /// property access. PropagateValueTypeChanges writes each changed value back onto the item's
    /// member. It is skipped during the pickup clip, when animations does the same copy.
    /// </summary>
    public virtual void moveItem()
    {
        if ((!this.pickingUpItem))
        {
            UnityEngine.Quaternion rotationChange = UnityEngine.GameObject.Find("handTarget")
                    .transform.rotation;
            object rotationBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(this.heldItem, "rigidbody");
            Boo.Lang.Runtime.RuntimeServices.SetProperty(rotationBody, "rotation", rotationChange);
            UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(this.heldItem, "rigidbody", rotationBody) });
            UnityEngine.Vector3 posChange = UnityEngine.GameObject.Find("handTarget").transform.position;
            object positionBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(this.heldItem, "rigidbody");
            Boo.Lang.Runtime.RuntimeServices.SetProperty(positionBody, "position", posChange);
            UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(this.heldItem, "rigidbody", positionBody) });
        }
    }

    /// <summary>
    /// Places the held box 0.3 units along the negative right axis of handTarget, matching its
    /// rotation. The box is kinematic since pickupBox, so setting these values moves it directly.
    /// </summary>
    public virtual void moveBox()
    {
        if ((!this.throwingBox))
        {
            this.heldBox.rigidbody.rotation = UnityEngine.GameObject.Find("handTarget").transform
                    .rotation;
            this.heldBox.rigidbody.position = (UnityEngine.GameObject.Find("handTarget").transform
                        .position - (UnityEngine.GameObject.Find("handTarget").transform.right * 0.3F));
        }
    }

    /// <summary>
    /// Called during Move in FixedUpdate. It stores the contact point, then dispatches on the exact
    /// collider name, so renamed objects fall through every branch. The button checks in the
    /// handlers are therefore evaluated inside the physics step.
    /// </summary>
    public virtual void OnControllerColliderHit(UnityEngine.ControllerColliderHit hit)
    {
        this.contactPoint = hit.point;
        if ((hit.collider.name == "Temporary Box" || hit.collider.name == "Box"))
        {
            this.onBoxCollision(hit.transform);
        }
        else
        {
            if ((hit.collider.name == "Door"))
            {
                this.onDoorCollision(hit.transform);
            }
            else
            {
                if (((hit.collider.name == "Rock" || hit.collider.name == "Log")
                             || hit.collider.name == "Package"))
                {
                    this.onItemCollision(hit.transform);
                }
                else
                {
                    if ((hit.collider.name == "Button"))
                    {
                        this.onButtonCollision(hit.transform);
                    }
                }
            }
        }
    }

    public virtual void onItemCollision(UnityEngine.Transform hit)
    {
    }

    /// <summary>
    /// Pressing InteractOne while touching a button calls "act" on its ButtonScript through a
    /// runtime invoke.
    /// </summary>
    public virtual void onButtonCollision(UnityEngine.Transform hit)
    {
        if ((!this.frozen && UnityEngine.Input.GetButtonDown("InteractOne")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(hit.GetComponent("ButtonScript"), "act",
                new object[0], typeof(UnityEngine.MonoBehaviour));
        }
    }

    /// <summary>
    /// Pressing EnterBoxOne while touching a door teleports the player through useDoor.
    /// </summary>
    public virtual void onDoorCollision(UnityEngine.Transform hit)
    {
        if ((!this.frozen && UnityEngine.Input.GetButtonDown("EnterBoxOne")))
        {
            this.useDoor(hit);
        }
    }

    /// <summary>
    /// EnterBoxOne is checked first, so a press enters the box even if InteractOne is held. The
    /// pickup uses GetButton, so holding InteractOne while walking into a box picks it up.
    /// </summary>
    public virtual void onBoxCollision(UnityEngine.Transform hit)
    {
        if ((!this.frozen))
        {
            if ((UnityEngine.Input.GetButtonDown("EnterBoxOne")))
            {
                this.enterBox(hit);
            }
            else
            {
                if ((UnityEngine.Input.GetButton("InteractOne")))
                {
                    this.pickupBox(hit);
                }
            }
        }
    }

    /// <summary>
    /// The body contains no yield, so it runs immediately when called and returns an empty
    /// enumerator. The guard refuses a pickup if a box or item is held or the player is frozen. The
    /// method freezes the player until the pickup clip ends.
    /// </summary>
    public virtual System.Collections.IEnumerator pickupItem(UnityEngine.Transform hit)
    {
        if ((!((bool)this.heldBox) && !Boo.Lang.Runtime.RuntimeServices.ToBool(this.heldItem) && !this.frozen))
        {
            // A kinematic body is not moved by physics, so the position and rotation copied each
            // step are not fought by gravity or collisions.
            hit.rigidbody.isKinematic = true;
            UnityEngine.Physics.IgnoreCollision(this.transform.collider, hit.collider);
            ((UnityEngine.CharacterController)(this.transform.GetComponent(typeof(UnityEngine.CharacterController)))).radius = 3.8F;
            this.heldItem = hit;
            this.holdingItem = true;
            this.pickingUpItem = true;
            this.frozen = true;
        }
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }

    /// <summary>
    /// To let the box overlap the player, pickupBox makes it kinematic, ignores the collision
    /// between the two, widens the controller radius to 9, disables BoxProperties and shrinks the
    /// BoxCollider size to zero. dropBox and throwBox undo each of these steps.
    /// </summary>
    public virtual void pickupBox(UnityEngine.Transform hit)
    {
        if ((!((bool)this.heldBox) && !Boo.Lang.Runtime.RuntimeServices.ToBool(this.heldItem) && !this.frozen))
        {
            hit.rigidbody.isKinematic = true;
            UnityEngine.Physics.IgnoreCollision(this.transform.collider, hit.collider);
            ((UnityEngine.CharacterController)(this._myTransform.GetComponent(typeof(UnityEngine.CharacterController)))).radius = 9;
            this.heldBox = hit;
            this.holdingBox = true;
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.heldBox.GetComponent("BoxProperties"), "disabled", true);
            // IgnoreLayerCollision is global, so every collider on layer 0 stops hitting every
            // collider on layer 8, not just this box.
            UnityEngine.Physics.IgnoreLayerCollision(0, 8);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.heldBox.transform.GetComponent("BoxCollider"), "size",
                new UnityEngine.Vector3(0, 0, 0));
        }
    }

    /// <summary>
    /// If the item has a RockBehaviour whose throwable property is false, it returns and the item
    /// stays held. Otherwise it releases the item with a velocity, marks it as being thrown and
    /// freezes the player until the throw clip ends.
    /// </summary>
    public virtual void throwItem()
    {
        if ((!this.frozen))
        {
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.Invoke(this.heldItem, "GetComponent", new object[] { "RockBehaviour" }))
                && !Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                        Boo.Lang.Runtime.RuntimeServices.Invoke(this.heldItem, "GetComponent", new object[] { "RockBehaviour" }), "throwable")))
            {
                return ;
            }
            bool kinematic = false;
            object kinematicBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(this.heldItem, "rigidbody");
            Boo.Lang.Runtime.RuntimeServices.SetProperty(kinematicBody, "isKinematic", kinematic);
            UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(this.heldItem, "rigidbody", kinematicBody) });
            // With the camera looking level along +z, forward is (0, 0, 1) and up is (0, 1, 0), so
            // the item leaves at (0, 1, 20).
            UnityEngine.Vector3 forceVector = ((20 * UnityEngine.GameObject.Find("Main Camera").transform
                    .forward) + ((float)1 * UnityEngine.GameObject.Find("Main Camera").transform
                    .up));
            object velocityBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(this.heldItem, "rigidbody");
            Boo.Lang.Runtime.RuntimeServices.SetProperty(velocityBody, "velocity", forceVector);
            UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(this.heldItem, "rigidbody", velocityBody) });
            ((UnityEngine.CharacterController)(this.transform.GetComponent(typeof(UnityEngine.CharacterController)))).radius = 3.8F;
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.Invoke(this.heldItem, "GetComponent", new object[] { "RockBehaviour" })))
            {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(
                    Boo.Lang.Runtime.RuntimeServices.Invoke(this.heldItem, "GetComponent", new object[] { "RockBehaviour" }), "beingThrown", true);
            }
            this.heldItem = null;
            this.holdingItem = false;
            this.throwAnimation = true;
            this.frozen = true;
        }
    }

    /// <summary>
    /// Releases the item in place, with physics back on and no added velocity. Unlike throwItem,
    /// the player is not frozen. beingThrown is still set on a RockBehaviour if present.
    /// </summary>
    public virtual void dropItem()
    {
        if ((!this.frozen))
        {
            bool kinematic = false;
            object kinematicBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(this.heldItem, "rigidbody");
            Boo.Lang.Runtime.RuntimeServices.SetProperty(kinematicBody, "isKinematic", kinematic);
            UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {
                    new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(this.heldItem, "rigidbody", kinematicBody) });
            ((UnityEngine.CharacterController)(this.transform.GetComponent(typeof(UnityEngine.CharacterController)))).radius = 3.8F;
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.Invoke(this.heldItem, "GetComponent", new object[] { "RockBehaviour" })))
            {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(
                    Boo.Lang.Runtime.RuntimeServices.Invoke(this.heldItem, "GetComponent", new object[] { "RockBehaviour" }), "beingThrown", true);
            }
            this.heldItem = null;
            this.holdingItem = false;
        }
    }

    /// <summary>
    /// Undoes every change from pickupBox. The BoxCollider size is restored to (1, 1, 1) whatever
    /// its size was before pickup.
    /// </summary>
    public virtual void dropBox()
    {
        if ((!this.frozen))
        {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.heldBox.GetComponent("BoxProperties"), "disabled", false);
            this.heldBox.rigidbody.isKinematic = false;
            ((UnityEngine.CharacterController)(this._myTransform.GetComponent(typeof(UnityEngine.CharacterController)))).radius = 3.8F;
            UnityEngine.Physics.IgnoreCollision(this._myTransform.collider, this.heldBox.collider, 
                false);
            UnityEngine.Physics.IgnoreLayerCollision(0, 8, false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.heldBox.transform.GetComponent("BoxCollider"), "size",
                new UnityEngine.Vector3(1, 1, 1));
            this.heldBox = null;
            this.holdingBox = false;
        }
    }

    /// <summary>
    /// Releases the box at 10 times the camera forward and adds a random spin. Range(0, 10) returns
    /// 0 to 9 and half of these are below 5, so each spin direction has an even chance.
    /// </summary>
    public virtual void throwBox()
    {
        if ((!this.frozen))
        {
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.heldBox.GetComponent("BoxProperties"), "disabled", false);
            this.heldBox.rigidbody.isKinematic = false;
            this.heldBox.rigidbody.velocity = (10 * UnityEngine.GameObject.Find("Main Camera").transform
                    .forward);
            if ((UnityEngine.Random.Range(0, 10) < 5))
            {
                // The integer Range excludes its upper bound, so the torque size is 200 to 9999.
                this.heldBox.rigidbody.AddTorque((UnityEngine.Vector3.right * UnityEngine.Random.Range(
                            200, 10000)));
            }
            else
            {
                this.heldBox.rigidbody.AddTorque((-UnityEngine.Vector3.right * UnityEngine.Random.Range(
                            200, 10000)));
            }
            ((UnityEngine.CharacterController)(this.transform.GetComponent(typeof(UnityEngine.CharacterController)))).radius = 3.8F;
            UnityEngine.Physics.IgnoreCollision(this.transform.collider, this.heldBox.collider, 
                false);
            UnityEngine.Physics.IgnoreLayerCollision(0, 8, false);
            Boo.Lang.Runtime.RuntimeServices.SetProperty(this.heldBox.transform.GetComponent("BoxCollider"), "size",
                new UnityEngine.Vector3(1, 1, 1));
            this.heldBox = null;
            this.holdingBox = false;
        }
    }

    /// <summary>
    /// Moves the player to the position of the door's first teleport target and keeps the player's
    /// rotation, then snaps the camera behind the new position.
    /// </summary>
    public virtual void useDoor(UnityEngine.Transform hit)
    {
        this._myTransform.position = ((UnityEngine.Transform)(((TeleportToTarget)(hit.gameObject
                .GetComponent(typeof(TeleportToTarget)))).targets[0].GetComponent(typeof(UnityEngine.Transform))))
                .position;
        this.snapCameraToPlayer();
    }

    /// <summary>
    /// Fades the iTween overlay back to transparent over 0.5 s at depth 0.
    /// </summary>
    public virtual void fadeComplete()
    {
        iTween.CameraFadeDepth(0);
        Boo.Lang.Hash fadeArgs = new Boo.Lang.Hash();
        fadeArgs.Add("amount", 0);
        fadeArgs.Add("time", 0.5F);
        iTween.CameraFadeTo(fadeArgs);
    }

    /// <summary>
    /// Starts entering a box. The player turns to face it, collisions with it stop, the distance is
    /// stored, the player freezes and a fade to black starts after 0.75 s and lasts 0.5 s.
    /// animations then plays "cannon" and calls enterBoxForRealz near the clip's end.
    /// </summary>
    public virtual void enterBox(UnityEngine.Transform hit)
    {
        if ((!this.frozen))
        {
            // Using the player's own height as the look target keeps LookAt from tilting the
            // player up or down.
            this.transform.LookAt(new UnityEngine.Vector3(hit.position.x, this._myTransform.position.y
                    , hit.position.z));
            this.toIgnore = hit.collider;
            UnityEngine.Physics.IgnoreCollision(this._myTransform.collider, (UnityEngine.Collider)this.toIgnore);
            this.distanceToBox = UnityEngine.Vector3.Distance(this.transform.position, hit.position
                );
            this.frozen = true;
            this.enteringBox = true;
            this.boxEntering = hit;
            UnityEngine.MonoBehaviour.print("enteringBox");
            iTween.CameraFadeDepth(-100);
            Boo.Lang.Hash fadeArgs = new Boo.Lang.Hash();
            fadeArgs.Add("amount", 1);
            fadeArgs.Add("time", 0.5F);
            fadeArgs.Add("delay", 0.75F);
            iTween.CameraFadeTo(fadeArgs);
        }
    }

    /// <summary>
    /// Loads the level named by the box's BoxProperties next_level value. iTween names this method
    /// as its oncomplete handler and passes the box through oncompleteparams.
    /// </summary>
    public virtual System.Collections.IEnumerator nextLevel(UnityEngine.Transform hit)
    {
        UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityEngine.Application), "LoadLevel",
                new object[] { UnityScript.Lang.UnityRuntimeServices.GetProperty(hit.transform.GetComponent("BoxProperties"), "next_level") }
                , typeof(UnityEngine.MonoBehaviour));
        yield return null;
        yield return null;
    }

    /// <summary>
    /// On an end-of-level box, it fades the camera's audio to zero over 1 s and then nextLevel
    /// loads the next scene. Otherwise it fades back in, moves the player into the box's interior,
    /// reparents the player and starts the landing sequence.
    /// </summary>
    public virtual void enterBoxForRealz(UnityEngine.Transform hit)
    {
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                hit.transform.GetComponent("BoxProperties"), "end_of_level")))
        {
            UnityEngine.GameObject camObj = UnityEngine.GameObject.Find("Main Camera");
            Boo.Lang.Hash audioArgs = new Boo.Lang.Hash();
            audioArgs.Add("volume", 0);
            audioArgs.Add("time", 1);
            audioArgs.Add("oncompletetarget", this.gameObject);
            audioArgs.Add("oncomplete", "nextLevel");
            audioArgs.Add("oncompleteparams", hit);
            iTween.AudioTo(camObj, audioArgs);
        }
        else
        {
            iTween.CameraFadeDepth(0);
            Boo.Lang.Hash fadeArgs = new Boo.Lang.Hash();
            fadeArgs.Add("amount", 0);
            fadeArgs.Add("time", 0.5F);
            iTween.CameraFadeTo(fadeArgs);
            this.canTeleport = true;
            this.deleteText();
            // The box is pushed before the parent, and exitBox pops one entry from each stack, so
            // the two stacks stay paired.
            this.boxList.Push(hit.gameObject);
            this._myTransform.rotation = ((UnityEngine.Transform)(((TeleportToTarget)(hit.gameObject
                    .GetComponent(typeof(TeleportToTarget)))).targets[0].GetComponent(typeof(UnityEngine.Transform))))
                    .rotation;
            // targets[0] gives the arrival rotation and position inside the box, and targets[1]
            // becomes the new parent.
            this._myTransform.position = ((UnityEngine.Transform)(((TeleportToTarget)(hit.gameObject
                    .GetComponent(typeof(TeleportToTarget)))).targets[0].GetComponent(typeof(UnityEngine.Transform))))
                    .position;
            this.snapCameraToPlayer();
            // A box with a "Bomb" child has its own rotation reset to identity.
            if (((bool)hit.transform.Find("Bomb")))
            {
                hit.transform.rotation = UnityEngine.Quaternion.identity;
            }
            this.lastParent.push(this._myTransform.parent);
            this._myTransform.parent = ((TeleportToTarget)(hit.gameObject.GetComponent(typeof(
                            TeleportToTarget)))).targets[1];
            this.enteringBox = false;
            // A box with the particular name compared here gets the alternate hip material, and
            // every other box gets the base material. exitBox repeats this test for the new
            // innermost box.
            if ((hit.gameObject.name == "Gameboy Cable Box"))
            {
                this.transform.Find("bodyCtrl").transform.Find("hip").renderer.material = this
                    .gameBoyMaterial;
            }
            else
            {
                this.transform.Find("bodyCtrl").transform.Find("hip").renderer.material = this
                    .baseMaterial;
            }
            // Passes the box's boxType to "changeDefault" on the "aq" component of the object
            // named "Bob". The camera audio is stopped and exitBox restarts it.
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Bob").GetComponent("aq"),
                "changeDefault", new object[] { UnityScript.Lang.UnityRuntimeServices.GetProperty(
                    hit.gameObject.GetComponent("BoxProperties"), "boxType") }, typeof(UnityEngine.MonoBehaviour));
            if (UnityEngine.GameObject.Find("Main Camera").audio.isPlaying)
            {
                UnityEngine.GameObject.Find("Main Camera").audio.Stop();
            }
            // The player stays frozen while the "land" branch of animations moves the player down,
            // and that branch unfreezes the player at the end of the clip.
            this.fallingIntoBox = true;
        }
    }

    /// <summary>
    /// Leaves the innermost box. It requires at least one entered box, canTeleport and not frozen.
    /// It restores collisions with the box, places the player just above that box in the outer
    /// space, pops both stacks, restores the material and parent, and starts the backflip.
    /// </summary>
    public virtual void exitBox()
    {
        UnityEngine.MonoBehaviour.print("EXITING");
        UnityEngine.MonoBehaviour.print(this.boxList.length);
        UnityEngine.MonoBehaviour.print(this.canTeleport);
        UnityEngine.MonoBehaviour.print(this.frozen);
        if (((this.boxList.length > 0) && this.canTeleport) && !this.frozen)
        {
            UnityEngine.MonoBehaviour.print("INSIDE");
            // This undoes the IgnoreCollision set in enterBox. toIgnore holds the collider of the
            // box on top of boxList, the one being left.
            UnityEngine.Physics.IgnoreCollision(this._myTransform.collider, (UnityEngine.Collider)this.toIgnore, false);
            // CameraFadeFrom starts fully black and fades to clear over 0.5 s.
            iTween.CameraFadeDepth(-100);
            Boo.Lang.Hash fadeArgs = new Boo.Lang.Hash();
            fadeArgs.Add("amount", 1);
            fadeArgs.Add("time", 0.5F);
            iTween.CameraFadeFrom(fadeArgs);
            // The held item is dropped only if it has the component looked up here; any other item
            // stays held.
            if ((Boo.Lang.Runtime.RuntimeServices.ToBool(this.heldItem) && Boo.Lang.Runtime.RuntimeServices.ToBool(
                        Boo.Lang.Runtime.RuntimeServices.Invoke(this.heldItem, "GetComponent", new object[] { "GameboyScript" }))))
            {
                this.dropItem();
            }
            this.frozen = true;
            // Leaving the last box clears canTeleport until ExitBoxOne is released.
            if ((this.boxList.length <= 1))
            {
                this.canTeleport = false;
            }
            // Each coordinate is read from the top box's Transform through runtime lookups, and y
            // gets 1 added. A box at (4, 2, 7) puts the player at (4, 3, 7).
            object fromPositionX = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                    Boo.Lang.Runtime.RuntimeServices.Invoke(this.boxList[this.boxList.length - 1], "GetComponent",
                        new object[] { typeof(UnityEngine.Transform) }), "position"), "x");
            UnityEngine.Vector3 positionX = this._myTransform.position;
            positionX.x = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(fromPositionX);
            this._myTransform.position = positionX;
            object fromPositionY = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition",
                    UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                        Boo.Lang.Runtime.RuntimeServices.Invoke(this.boxList[this.boxList.length - 1], "GetComponent",
                            new object[] { typeof(UnityEngine.Transform) }), "position"), "y"), 1);
            UnityEngine.Vector3 positionY = this._myTransform.position;
            positionY.y = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(fromPositionY);
            this._myTransform.position = positionY;
            object fromPositionZ = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                    Boo.Lang.Runtime.RuntimeServices.Invoke(this.boxList[this.boxList.length - 1], "GetComponent",
                        new object[] { typeof(UnityEngine.Transform) }), "position"), "z");
            UnityEngine.Vector3 positionZ = this._myTransform.position;
            positionZ.z = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(fromPositionZ);
            this._myTransform.position = positionZ;
            // Only the y component of the box's rotation quaternion is copied into the player's
            // quaternion; x, z and w keep the player's values.
            object rotationFromY = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                    Boo.Lang.Runtime.RuntimeServices.Invoke(this.boxList[this.boxList.length - 1], "GetComponent",
                        new object[] { typeof(UnityEngine.Transform) }), "rotation"), "y");
            UnityEngine.Quaternion rotationY = this._myTransform.rotation;
            rotationY.y = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(rotationFromY);
            this._myTransform.rotation = rotationY;
            this.deleteText();
            // These resets apply only in scenes containing objects with these names.
            if (((bool)UnityEngine.GameObject.Find("Bomb Level")))
            {
                Boo.Lang.Runtime.RuntimeServices.SetProperty(UnityEngine.GameObject.Find("Button").transform.GetComponent("ButtonScript"),
                    "hasBeenActivated", false);
                Boo.Lang.Runtime.RuntimeServices.SetProperty(UnityEngine.GameObject.Find("Clock_Center").GetComponent("AudioSource"),
                    "enabled", false);
            }
            if (((bool)UnityEngine.GameObject.Find("SwordTown")))
            {
                UnityEngine.RenderSettings.fog = false;
            }
            // After the pop, the new top box becomes the collider to ignore and sets the material.
            // With no box left, the base material is used.
            this.boxList.Pop();
            if ((this.boxList.length >= 1))
            {
                this.toIgnore = UnityScript.Lang.UnityRuntimeServices.GetProperty(this.boxList[this.boxList.length - 1], "collider");
                if (object.Equals(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                            this.boxList[this.boxList.length - 1], "gameObject"), "name"), "Gameboy Cable Box"))
                {
                    this.transform.Find("bodyCtrl").transform.Find("hip").renderer.material = this.gameBoyMaterial
                        ;
                }
                else
                {
                    this.transform.Find("bodyCtrl").transform.Find("hip").renderer.material = this.baseMaterial
                        ;
                }
            }
            else
            {
                this.transform.Find("bodyCtrl").transform.Find("hip").renderer.material = this.baseMaterial
                    ;
            }
            // Restores the parent that enterBoxForRealz saved, then removes it from the stack.
            this._myTransform.parent = (UnityEngine.Transform)this.lastParent[this.lastParent.length - 1];
            this.lastParent.pop();
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Bob").GetComponent("aq"),
                "leave", new object[0], typeof(UnityEngine.MonoBehaviour));
            // Restarts the camera audio that enterBoxForRealz stopped.
            if (!UnityEngine.GameObject.Find("Main Camera").audio.isPlaying)
            {
                UnityEngine.GameObject.Find("Main Camera").audio.Play();
            }
            this.snapCameraToPlayer();
            this.boxExiting = true;
            // When the last box is left, the light found by this name, if present, has its
            // intensity set to zero.
            if ((this.boxList.length == 0 && ((bool)UnityEngine.GameObject.Find(
                            "Gameboy Light"))))
            {
                UnityEngine.GameObject.Find("Gameboy Light").light.intensity = 0;
            }
        }
    }

    /// <summary>
    /// For each prompt object found by name, calls exitFunctionality on its DisplayAttatchedPrompt
    /// component; prompts not present in the scene are skipped. Both entering and leaving a box
    /// call this method.
    /// </summary>
    public virtual void deleteText()
    {
        if (((bool)UnityEngine.GameObject.Find("Prompt-Exit")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Prompt-Exit").transform.GetComponent("DisplayAttatchedPrompt"),
                    "exitFunctionality", new object[0], typeof(UnityEngine.MonoBehaviour));
        }
        if (((bool)UnityEngine.GameObject.Find("Prompt-Jump")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Prompt-Jump").transform.GetComponent("DisplayAttatchedPrompt"),
                    "exitFunctionality", new object[0], typeof(UnityEngine.MonoBehaviour));
        }
        if (((bool)UnityEngine.GameObject.Find("Prompt-Movement")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Prompt-Movement").transform.GetComponent("DisplayAttatchedPrompt"),
                    "exitFunctionality", new object[0], typeof(UnityEngine.MonoBehaviour));
        }
        if (((bool)UnityEngine.GameObject.Find("Prompt-Interact")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Prompt-Interact").transform.GetComponent("DisplayAttatchedPrompt"),
                    "exitFunctionality", new object[0], typeof(UnityEngine.MonoBehaviour));
        }
        if (((bool)UnityEngine.GameObject.Find("Prompt-Rock")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Prompt-Rock").transform.GetComponent("DisplayAttatchedPrompt"),
                    "exitFunctionality", new object[0], typeof(UnityEngine.MonoBehaviour));
        }
        if (((bool)UnityEngine.GameObject.Find("Prompt-Enter")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Prompt-Enter").transform.GetComponent("DisplayAttatchedPrompt"),
                    "exitFunctionality", new object[0], typeof(UnityEngine.MonoBehaviour));
        }
        if (((bool)UnityEngine.GameObject.Find("Prompt-BombClick")))
        {
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityEngine.GameObject.Find("Prompt-BombClick").transform.GetComponent("DisplayAttatchedPrompt"),
                    "exitFunctionality", new object[0], typeof(UnityEngine.MonoBehaviour));
        }
    }

    /// <summary>
    /// Puts the camera 12.3 units behind the player along the player's forward axis and leaves the
    /// camera's rotation unchanged. A player at the origin facing +z puts the camera at (0, 0,
    /// -12.3).
    /// </summary>
    public virtual void snapCameraToPlayer()
    {
        UnityEngine.GameObject.Find("Main Camera").transform.position = (this.transform.position + (
                (this.transform.forward * -12.3F)));
    }

    public virtual void checkRotateBox()
    {
    }

    /// <summary>
    /// When not frozen, it tries clips in priority order: jump, then run or backpedal, then side
    /// steps, then rockIdle, then idle with a timeout. When frozen, it runs each active scripted
    /// sequence, moving the controller where needed and clearing frozen when the clip nears its
    /// end.
    /// </summary>
    public virtual void animations()
    {
        if ((!this.frozen))
        {
            if (((((this.jumping && !this.convoLocked) && this.jumpOnce)))) 
            {
                if ((this.holdingBox))
                {
                    this.timeOutAnimationCounter = 0;
                    this.animation.Play("boxJump");
                }
                else
                {
                    this.animation.Play("jump");
                    this.animation["jump"].speed = 1;
                    this.timeOutAnimationCounter = 0;
                }
                // The "jump" clip's time is read even when "boxJump" was played. Once it passes
                // length minus 0.47 s, jumpOnce is cleared.
                if ((this.animation["jump"].time > (this.animation["jump"].length - 0.47F)))
                {
                    this.jumpOnce = false;
                }
            }
            // A 0.2 dead zone on the axis; between -0.2 and 0.2 the input counts as none.
            if ((((UnityEngine.Mathf.Abs(UnityEngine.Input.GetAxis("Vertical")) > 0.2F) 
                            && !this.convoLocked) && !this.dontRunInTheAirAfterJumpingTheBoolean))
            {
                if ((!(UnityEngine.Input.GetAxis("Vertical") <= 0.2F)))
                {
                    if ((this.holdingBox))
                    {
                        this.animation.CrossFade("boxRun");
                    }
                    else
                    {
                        this.animation.CrossFade("run");
                    }
                    this.timeOutAnimationCounter = 0;
                }
                else
                {
                    if ((!(UnityEngine.Input.GetAxis("Vertical") >= -0.2F)))
                    {
                        if ((this.holdingBox))
                        {
                            this.animation.CrossFade("boxBackPedal");
                        }
                        else
                        {
                            this.animation.CrossFade("backPedal");
                        }
                        this.timeOutAnimationCounter = 0;
                    }
                }
            }
            else
            {
                if ((((UnityEngine.Mathf.Abs(UnityEngine.Input.GetAxis("Horizontal")) > 
                                0.2F) && !this.convoLocked) && !this.dontRunInTheAirAfterJumpingTheBoolean))
                {
                    // The two side tests are independent, but one axis value cannot be both above
                    // 0.2 and below -0.2, so at most one step clip starts.
                    if ((!(UnityEngine.Input.GetAxis("Horizontal") <= 0.2F)))
                    {
                        if ((this.holdingBox))
                        {
                            this.animation.CrossFade("boxStepR");
                        }
                        else
                        {
                            this.animation.CrossFade("stepR");
                        }
                    }
                    if ((!(UnityEngine.Input.GetAxis("Horizontal") >= -0.2F)))
                    {
                        if ((this.holdingBox))
                        {
                            this.animation.CrossFade("boxStepL");
                        }
                        else
                        {
                            this.animation.CrossFade("stepL");
                        }
                    }
                    this.timeOutAnimationCounter = 0;
                }
                else
                {
                    // Shows the aiming pose while the camera button is down and an item is held
                    // after its pickup clip.
                    if ((Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(
                                    UnityEngine.GameObject.Find("Main Camera").GetComponent("cameraScript"), "cameraButtonDown"))
                                    && this.holdingItem)
                                    && !this.pickingUpItem && !this.convoLocked)
                    {
                        this.animation.CrossFade("rockIdle");
                        this.timeOutAnimationCounter = 0;
                    }
                    else
                    {
                        // Standing still counts up in seconds. With timeOutAnimation 3, "idle"
                        // plays for the first 3 s and "idle0" after that, while a box holder stays
                        // on "boxIdle".
                        if ((!this.jumping))
                        {
                            this.timeOutAnimationCounter += UnityEngine.Time.deltaTime;
                            if ((this.timeOutAnimationCounter < this.timeOutAnimation))
                            {
                                if ((this.holdingBox))
                                {
                                    this.animation.CrossFade("boxIdle");
                                }
                                else
                                {
                                    this.animation.CrossFade("idle");
                                }
                            }
                            else
                            {
                                if ((this.holdingBox))
                                {
                                    this.animation.CrossFade("boxIdle");
                                }
                                else
                                {
                                    this.animation.CrossFade("idle0");
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // This plain idle plays only when no scripted sequence is active.
            if ((((((!this.enteringBox && !this.pickingUpItem) && !this.throwAnimation) && 
                        !Boo.Lang.Runtime.RuntimeServices.ToBool(this.boxExiting)) && !this.jumping)))
            {
                if ((this.holdingBox))
                {
                    this.animation.CrossFade("boxIdle");
                }
                else
                {
                    this.animation.CrossFade("idle");
                }
            }
            // The backflip clip plays at 1.4 speed while the player moves by Update time. The
            // sequence ends 0.4 s before the clip's end, unfreezing the player and playing the
            // "jump" clip taken from Bob's "aq".
            if ((Boo.Lang.Runtime.RuntimeServices.ToBool(this.boxExiting) && !this.convoLocked))
            {
                this.animation.Play("backFlip");
                this.animation["backFlip"].speed = 1.4F;
                this._moveDirection = new UnityEngine.Vector3(0, -1, 0.5F);
                this._moveDirection = this._myTransform.TransformDirection(this._moveDirection
                        ).normalized;
                // Multiplying by -4 turns the (0, -1, 0.5) direction into a backward and upward
                // push. For example, the normalized local (0, -0.894, 0.447) becomes (0, 3.58,
                // -1.79).
                this._moveDirection *= -4;
                // _moveDirection is rebuilt on the next frame, so this subtraction does not
                // accumulate.
                this._moveDirection.y -= 2 * UnityEngine.Time.deltaTime;
                this._controller.Move((this._moveDirection * UnityEngine.Time.deltaTime));
                if ((this.animation["backFlip"].time >= (this.animation["backFlip"].length - 0.4F
                        )))
                {
                    this.boxExiting = false;
                    this.frozen = false;
                    UnityEngine.GameObject.Find("Main Camera").audio.PlayOneShot((UnityEngine.AudioClip)UnityScript.Lang
                            .UnityRuntimeServices.GetProperty(UnityEngine.GameObject.Find("Bob").GetComponent("aq"), "jump"));
                }
            }
            // Once the cannon clip passes 0.3 s, the player moves forward at distanceToBox per
            // second. For a box 3 units away and a 1.3 s clip, the move lasts from 0.3 s to 1.0 s
            // and covers 2.1 units before enterBoxForRealz is called.
            if ((this.enteringBox && !this.convoLocked))
            {
                this.animation.CrossFade("cannon");
                if ((this.animation["cannon"].time >= 0.3F))
                {
                    this._moveDirection = new UnityEngine.Vector3(0, 0, 1);
                    this._moveDirection = this._myTransform.TransformDirection(this._moveDirection
                            ).normalized;
                    // distanceToBox is stored boxed, so this cast unboxes the float.
                    this._moveDirection = this._moveDirection * (float)this.distanceToBox;
                    this._controller.Move((this._moveDirection * UnityEngine.Time.deltaTime));
                }
                if ((this.animation["cannon"].time >= (this.animation["cannon"].length - 0.3F)))
                {
                    this.enterBoxForRealz((UnityEngine.Transform)this.boxEntering);
                }
            }
            // The item follows the hand after 0.2 s of the pickup clip. The player unfreezes
            // within the last 0.1 s, after which moveItem takes over.
            if ((this.pickingUpItem && !this.convoLocked))
            {
                this.animation.Play("rockPickUp");
                if ((this.animation["rockPickUp"].time > 0.2F))
                {
                    UnityEngine.Quaternion rotationChange = UnityEngine.GameObject.Find("handTarget")
                            .transform.rotation;
                    object rotationBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(this.heldItem, "rigidbody");
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(rotationBody, "rotation", rotationChange);
                    UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {
                            new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(this.heldItem, "rigidbody", rotationBody) });
                    UnityEngine.Vector3 posChange = UnityEngine.GameObject.Find("handTarget").transform
                            .position;
                    object positionBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(this.heldItem, "rigidbody");
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(positionBody, "position", posChange);
                    UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] {
                            new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(this.heldItem, "rigidbody", positionBody) });
                }
                if ((this.animation["rockPickUp"].time > (this.animation["rockPickUp"].length 
                        - 0.1F)))
                {
                    this.pickingUpItem = false;
                    this.frozen = false;
                }
            }
            // While the "land" clip plays, the player drops at 8 units per second. At the end the
            // player unfreezes and the "jump" clip from Bob's "aq" plays.
            if ((this.fallingIntoBox && !this.convoLocked))
            {
                this._moveDirection = new UnityEngine.Vector3(0, -8, 0);
                this._controller.Move((this._moveDirection * UnityEngine.Time.deltaTime));
                this.animation.Play("land");
                if ((this.animation["land"].time > (this.animation["land"].length - 0.1F)))
                {
                    this.frozen = false;
                    this.fallingIntoBox = false;
                    UnityEngine.GameObject.Find("Main Camera").audio.PlayOneShot((UnityEngine.AudioClip)UnityScript.Lang
                            .UnityRuntimeServices.GetProperty(UnityEngine.GameObject.Find("Bob").GetComponent("aq"), "jump"));
                }
            }
            // Keeps throwing set so FixedUpdate applies gravity during the throw, and clears both
            // flags near the clip's end.
            if ((this.throwAnimation && !this.convoLocked))
            {
                this.throwing = true;
                this.animation.CrossFade("rockThrow");
                if ((this.animation["rockThrow"].time > (this.animation["rockThrow"].length - 0.1F
                        )))
                {
                    this.throwAnimation = false;
                    this.frozen = false;
                    this.throwing = false;
                }
            }
            if ((this.exitingBox && !this.convoLocked))
            {
                this.animation.Play("exit");
                if ((this.animation["exit"].time >= (this.animation["exit"].length - 0.1F)))
                {
                    this.exitingBox = false;
                }
            }
        }
    }
}
