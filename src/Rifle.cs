using System;
using UnityEngine;

/// <summary>
/// Script of the rifle, which handles the way the rifle behaves and interacts with the player, the other objects on the server
/// and the server itself.
/// </summary>
[Serializable]
public class Rifle : MonoBehaviour
{
	/// <summary>
	/// The name.
	/// </summary>
	public string name;
	/// <summary>
	/// The magazine number.
	/// </summary>
	public float magazineNumber;
	/// <summary>
	/// The current mag number.
	/// </summary>
	public float currentMagNb;
	/// <summary>
	/// The magazine capacity.
	/// </summary>
	public float magazineCapacity;
	/// <summary>
	/// The current mag capacity.
	/// </summary>
	public float currentMagCap;
	/// <summary>
	/// The rate of fire.
	/// </summary>
	public float rateOfFire;
	/// <summary>
	/// The reload time.
	/// </summary>
	public float reloadTime;
	
	/// <summary>
	/// The t reload.
	/// </summary>
	private float tReload;
	
	/// <summary>
	/// The t rate.
	/// </summary>
	private float tRate;
    /// <summary>
    /// The can shoot.
    /// </summary>
    public bool canShoot = true;
	/// <summary>
	/// The is reloading.
	/// </summary>
	public bool isReloading;
	/// <summary>
	/// The bullet.
	/// </summary>
	public GameObject bullet;
	/// <summary>
	/// The initial velocity.
	/// </summary>
	public float initialVelocity;
	/// <summary>
	/// The canon.
	/// </summary>
	public GameObject canon;
	/// <summary>
	/// The scope.
	/// </summary>
	public GameObject scope;
    /// <summary>
    /// The in reticle.
    /// </summary>
    public bool inReticle;
	/// <summary>
	/// The cross.
	/// </summary>
	public GameObject cross;
	/// <summary>
	/// Shows if the HUD of enemies should be displayed.
	/// </summary>
	[NonSerialized]
	public static bool showE;
	/// <summary>
	/// Holds if the HUD of vehicles should be displayed.
	/// </summary>
	[NonSerialized]
	public static bool showV;
    /// <summary>
    /// The old position of the camera holding the rifle.
    /// </summary>
    private Transform oldP;

    /// <summary>
    /// Start this instance.
    /// </summary>
    public virtual void Start()
    {
        // We give the current values as the maximum capacity and number of magazines.
        currentMagCap = magazineCapacity;
        currentMagNb = magazineNumber;
        // We remember the initial position of the rifle, to come back to it after reticle aiming.
        oldP = new GameObject().transform;
        // oldP takes the rifle's world pose and then the same parent, so it follows the parent and
        // can restore the rifle's hip pose later.
        oldP.transform.position = this.transform.position;
        oldP.transform.rotation = this.transform.rotation;
        oldP.parent = this.transform.parent;
        // The mouse cursor is hidden.
        Screen.showCursor = false;
        //We get the references of the canon and the scope gameObjects (which are the barrel of the rifle and the 3D scope of the rifle).
        canon = transform.FindChild("Canon").gameObject;
        // Both children must exist under these exact names, or Start throws here.
        scope = transform.FindChild("Scope").gameObject;
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // If the weapon cannot shoot yet, it becomes ready again when the time is elapsed.
        if (!canShoot)
        {
            // rateOfFire is a cooldown in seconds, not shots per second. FixedUpdate runs on the
            // fixed step, so with rateOfFire 0.1 and a 0.02 s step, five steps fill the timer and
            // the sixth re-enables shooting, about 0.12 s.
            if (tRate < rateOfFire)
                tRate += Time.deltaTime * 1;
            else
            {
                // Resetting the timer drops any overshoot, so each cooldown starts again from
                // zero.
                canShoot = true;
                tRate = 0;
            }
        }
        // Same goes for reloading.
        if (isReloading)
        {
            if (tReload < reloadTime)
                tReload += Time.deltaTime * 1;
            else
            {
                // Reloading starts only when the magazine is empty and the reserve is above zero,
                // so this takes one magazine from the reserve without going negative.
                currentMagNb--;
                currentMagCap = magazineCapacity;
                isReloading = false;
                tReload = 0;
            }
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    public virtual void Update()
    {
        // The debug line designates the shoot direction.
        Debug.DrawRay(canon.transform.position, canon.transform.TransformDirection(Vector3.forward * 4000), Color.cyan);
        // If left click, basic shooting.
        if (Input.GetMouseButtonDown(0))
        {
            // We check that the mouse cursor is hidden
            if (!Screen.lockCursor)
                Screen.lockCursor = true;
            // If the rifle is not reloading
            if (!isReloading)
            {
                //And if the magazine is not empty
                if (currentMagCap > 0)
                {
                    // And if the rifle is reloaded
                    if (canShoot)
                    {
                        // We call the RPC that launches the bullet for all clients.
                        this.transform.parent.parent.gameObject.networkView.RPC("FireBullet", RPCMode.All, canon.transform.position,
                            canon.transform.rotation, initialVelocity);
                        // The cooldown starts as soon as the shot is sent; the round count changes
                        // only on this client.
                        canShoot = false;
                        currentMagCap--;
                    }
                }
                // If the magazine has run out, reloads the rifle if the reserve is not empty.
                else if (currentMagNb > 0)
                    isReloading = true;
            }
        }
        // Then we move the camera if it has moved
        this.transform.parent.parent.SendMessage("UpdateRiflePos", this.transform, SendMessageOptions.DontRequireReceiver);
        // End game : resets the level. For debbugging purpose only.
        if (Input.GetKeyDown(KeyCode.M))
            Application.LoadLevel("reload");
        // Shows enemy hud
        if (Input.GetKeyDown(KeyCode.K))
        {
            // Turning on one HUD turns off the other, so at most one is shown. These flags are
            // static and shared by every Rifle.
            if (!showE)
            {
                showE = true;
                showV = false;
            }
            else
                showE = false;
        }
        // Shows vehicle hud
        if (Input.GetKeyDown(KeyCode.L))
        {
            if (!showV)
            {
                showV = true;
                showE = false;
            }
            else
                showV = false;
        }
        // If right click, either switches to reticle aiming, or goes back to normal aiming, depending of the current aiming mode of the user.
        if (Input.GetMouseButtonDown(1))
        {
            if (!inReticle)
            {
                // Reticle aiming puts the rifle on the main camera pose and hides the crosshair.
                this.transform.position = Camera.mainCamera.transform.position;
                this.transform.rotation = Camera.mainCamera.transform.rotation;
                scope.SendMessage("SetReticleCam");
				cross.SetActive(false);
                inReticle = true;
            }
            else
            {
                // Restores the pose stored in oldP, which has followed the parent since Start.
                this.transform.position = oldP.position;
                this.transform.rotation = oldP.rotation;
                scope.SendMessage("RemoveReticleCam");
				cross.SetActive(true);
                inReticle = false;
            }
        }
    }
}
