/*
 * Sends an object that falls below a height limit back to a respawn point, and if the object
 * carries the player component it also resets the player named Bob. The limit is set in the
 * constructor and Awake, then checked every frame in Update, which calls killPlayer. killPlayer
 * restores Bob's hip material, backs him out of the top box on his boxList, and turns off the
 * Gameboy Light once no boxes remain. If the player was holding the Gameboy Character item, Update
 * also returns that item to its own respawn point and drops it.
 */
using System;
using UnityEngine;

public class RespawnConditions : MonoBehaviour
{
    /// <summary>
    /// Height in world units below which Update respawns the object: -50 by default, or -25 if a
    /// BigAssSword object exists at Awake.
    /// </summary>
    public int ydist;
    public Transform respawnpoint;
    public RespawnConditions()
    {
        this.ydist = (int) - (50);
    }
    public virtual  void  Awake()
    {
        // GameObject.Find only sees active objects, so the tighter limit applies only when that
        // object is active at Awake.
        if (((bool) (UnityEngine.Object) GameObject.Find("BigAssSword"))) {
            this.ydist = (int) - (25);
        }
    }
    
    public virtual  void  Update()
    {
        // The comparison is strict: with ydist at -50, a y of exactly -50 does not respawn, but
        // -50.1 does.
        if (transform.position.y < (int ) ydist) {
            transform.position = respawnpoint.transform.position;
            // Only objects that carry a playerScript component go on to the kill and item
            // handling; any other object is just moved.
            if ((bool) (UnityEngine.Object) transform.GetComponent("playerScript")) {
                // killPlayer works on the object named Bob, not on this transform, and it runs
                // before the held item is checked.
                killPlayer();
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(transform.GetComponent("playerScript"), "heldItem")) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(transform.GetComponent("playerScript"), "heldItem"), "transform"), "name"), "Gameboy Character")) {
                    // Reads the position of the held item's GameboyScript respawn_point through
                    // the runtime's late-bound property lookups.
                    var newpos = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(transform.GetComponent("playerScript"), "heldItem"), "transform"), "GetComponent", new object[]{"GameboyScript"}), "respawn_point"), "transform"), "position");
                    var player = transform.GetComponent("playerScript");
                    var heldItem = UnityScript.Lang.UnityRuntimeServices.GetProperty(player, "heldItem");
                    var heldTransform = UnityScript.Lang.UnityRuntimeServices.GetProperty(heldItem, "transform");
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(heldTransform, "position", newpos);
                    // Writes each changed member back into its owner, as the runtime requires for
                    // members reached through late-bound chains.
                    UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
                        new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(heldItem, "transform", heldTransform),
                        new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(player, "heldItem", heldItem)});
                    // The item is moved first and dropped after, so it lands at the Gameboy
                    // respawn point; boxList is then replaced with a new empty array.
                    UnityScript.Lang.UnityRuntimeServices.Invoke(transform.GetComponent("playerScript"), "dropItem", new object[0], typeof( MonoBehaviour));
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(transform.GetComponent("playerScript"), "boxList", new UnityScript.Lang.Array());
                }
                
            }
            
        }
        
    }
    
    public virtual  void  killPlayer()
    {
        // Everything in this method targets the object named Bob, so it throws if Bob or his
        // playerScript is absent.
        var ls = GameObject.Find("Bob").GetComponent("playerScript");
        object baseMaterial = UnityScript.Lang.UnityRuntimeServices.GetProperty(ls, "baseMaterial");
        if (!(baseMaterial is Material)) {
            baseMaterial = Boo.Lang.Runtime.RuntimeServices.Coerce(baseMaterial, typeof(Material));
        }
        (((UnityEngine.Component) GameObject.Find("Bob").transform.Find("bodyCtrl")).transform.Find("hip")).renderer.material = (Material) baseMaterial;
        
        // Only when Bob is in a box: pops the top entry of boxList and the top entry of lastParent
        // together, so lastParent keeps its bottom entry, the parent he started with.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(ls, "boxList"), "length"), 0)) {
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(ls, "boxList"), "Pop", new object[0], typeof( MonoBehaviour));
            // Indexes lastParent at length - 1, the top entry, before the pop below removes it;
            // with two entries it reads index 1.
            var newpos = Boo.Lang.Runtime.RuntimeServices.GetSlice(ls, "lastParent", new object[]{Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(ls, "lastParent"), "length"), 1)});
            var myTransform = UnityScript.Lang.UnityRuntimeServices.GetProperty(ls, "_myTransform");
            Boo.Lang.Runtime.RuntimeServices.SetProperty(myTransform, "parent", newpos);
            UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
                new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(ls, "_myTransform", myTransform)});
            UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(ls, "lastParent"), "pop", new object[0], typeof( MonoBehaviour));
            object toIgnore = UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "toIgnore");
            if (!(toIgnore is Collider)) {
                toIgnore = Boo.Lang.Runtime.RuntimeServices.Coerce(toIgnore, typeof(Collider));
            }
            // Passing false turns collision between Bob and toIgnore back on.
            Physics.IgnoreCollision(GameObject.Find("Bob").transform.collider, (Collider) toIgnore, false);
            UnityScript.Lang.UnityRuntimeServices.Invoke(GameObject.Find("Bob").GetComponent("aq"), "leave", new object[0], typeof( MonoBehaviour));
        }
        // This is read after the pop above, so backing out of the last box also turns the light
        // off; the light is found by name and skipped if it does not exist.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(GameObject.Find("Bob").GetComponent("playerScript"), "boxList"), "length"), 0) && ((bool) (UnityEngine.Object) GameObject.Find("Gameboy Light"))) {
            (GameObject.Find("Gameboy Light") as GameObject).light.intensity = (float) 0;
        }
        
    }
    
    public virtual  void  Main()
    {        
    }
    
}
