/*
 * Drives the player. Update reads move and mouse input, feeds the animator, moves the crosshair,
 * sets the flip and sorting order of the active gun sprite, and steps the dash state machine.
 * FixedUpdate walks the rigidbody only when no dash is running, because during a dash the velocity
 * is set directly and the Ghost trail is switched on. Trigger contacts show or hide the interact
 * prompt and load the EOD scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System.Collections.Generic;

public class MovementScript : MonoBehaviour
{
    public Ghost ghost;

    [UnityEngine.SerializeField] private float _speed; // serialized for constant variation // this can be modified with upgrades later
    [UnityEngine.SerializeField] private ParticleSystem _dust;
    [UnityEngine.SerializeField] private ParticleSystem _dashDust;
    private Rigidbody2D myRigidbody; // component to interact with the physyc system
    private Animator _playerAnimator;
    private Camera _mainCamera;
    public GameObject crosshair;
    private Vector3 _aimPosition;
    private AudioSource _audioSrc;

    public Text interact;

    private Vector2 moveInput;

    // Constant values - Using const so these values will remain the same
    //      So we dont have to "dislay" these values as variables in the inspector
    private const float START_DASH_TIME = 0.3f;
    private const float START_DASH_COOLDOWN = 1f;


    [UnityEngine.SerializeField] private float _dashSpeed; // Dashspeed
    private float _dashTime; // The duration of the dash, counting dowm
    
    /// <summary>
    /// Set to START_DASH_COOLDOWN when a dash ends. No new dash can start while it is above zero.
    /// </summary>
    private float _dashCooldown; // The amount of "Seconds" we "block" the player from dashing

    private bool _isDashing; // Is player dashing? ~ Calculating certain speeds/ duration of dash

    [UnityEngine.SerializeField] private List<AudioClip> _footstepList;

    public bool useController;

    void Start()
    {
        Cursor.visible = false;
        
        myRigidbody = GetComponent<Rigidbody2D>();
        
        _playerAnimator = GetComponent<Animator>();
        _isDashing = false;
        _dashTime = START_DASH_TIME;
        _dashCooldown = 0f;

        // Needs an object tagged MainCamera that has a Camera component.
        _mainCamera= GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        _audioSrc = GetComponent<AudioSource>();
        if(interact != null)
        {
            interact.gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        moveInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        
        _playerAnimator.SetFloat("Speed",moveInput.sqrMagnitude);
        _playerAnimator.SetFloat("Horizontal",moveInput.x);
        _playerAnimator.SetFloat("Vertical", moveInput.y);

        // Only x and y of this world point are used. The crosshair is placed from them before the
        // player position is subtracted.
        _aimPosition = _mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z));

        crosshair.transform.position = new Vector2(_aimPosition.x, _aimPosition.y);
        // From here on _aimPosition is the offset from the player to the mouse. The animator,
        // IsBackwards and the gun sprite checks below all read this offset.
        _aimPosition = _aimPosition - transform.position;
        // Clamping squeezes the distance into the range -1 to 1; for example, an offset of (3,
        // -0.4) becomes (1, -0.4).
        _playerAnimator.SetFloat("MouseHorizontal",Mathf.Clamp(_aimPosition.x,-1,1));
        _playerAnimator.SetFloat("MouseVertical", Mathf.Clamp(_aimPosition.y,-1,1));
        _playerAnimator.SetBool("Backwards", IsBackwards());

        // Needs a Gun child with at least one active child, and that child must have a Sprite
        // child. Otherwise GetActiveChild returns null.
        SpriteRenderer currentGunSpriteRenderer = GetActiveChild(transform.Find("Gun")).transform.Find("Sprite").GetComponent<SpriteRenderer>();
        // An offset of exactly 0 on an axis leaves that axis's flip or sorting order at its last
        // value.
        if(_aimPosition.x > 0)
        {
            // Aiming Right
            currentGunSpriteRenderer.flipY = false;
        }
        else if(_aimPosition.x < 0)
        {
            //Aiming Left
            currentGunSpriteRenderer.flipY = true;
        }

        if(_aimPosition.y > 0)
        {
            // Aiming up
            currentGunSpriteRenderer.sortingOrder = 0;
        }
        else if(_aimPosition.y < 0)
        {
            // Aiming Down
            currentGunSpriteRenderer.sortingOrder = 2;
        }

        if (moveInput.sqrMagnitude > 0)
        {
            _dust.Play();
        }
        _HandleDash();
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "npc")
        {
            Debug.Log("interact");
            interact.gameObject.SetActive(true);
        }
        if (other.gameObject.tag == "EOD")
        {
            SceneManager.LoadScene("EOD");
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.tag == "npc")
        {
            Debug.Log("interact done");
            interact.gameObject.SetActive(false);
        }

    }

    void FixedUpdate()
    {
        if (!_isDashing)
        {
            // ClampMagnitude caps the input length at 1, so a full diagonal (1, 1) becomes about
            // (0.71, 0.71) and is no faster than straight.
            myRigidbody.MovePosition(myRigidbody.position + Vector2.ClampMagnitude(moveInput,1f) * _speed * Time.fixedDeltaTime);
        }
    }

    ///<summary>
    /// 
    /// This method will handle every dash related code
    /// 
    ///</summary>
    private void _HandleDash()
    {
        // The dash has three states: cooldown running, idle waiting for Dash, and dashing. For
        // example, a dash runs about 0.3 s and is then followed by 1 s of cooldown, so the next
        // dash can start about 1.3 s after the last one began.
        if (_dashCooldown <= 0){
            if (!_isDashing) {
                // Any nonzero Dash axis value starts a dash. The velocity is first set on the next
                // frame.
                if (Input.GetAxis("Dash") != 0)
                {
                    _isDashing = true;
                    SoundManager.PlaySound("dash");
                }
            }
            else 
            {
                if (_dashTime <= 0)
                {
                    // End Dash
                    _isDashing = false;
                    _dashTime = START_DASH_TIME;
                    // Zeroing the velocity stops the dash push from carrying on once FixedUpdate
                    // goes back to MovePosition.
                    myRigidbody.velocity = Vector2.zero;
                    _dashCooldown = START_DASH_COOLDOWN;
                    ghost.makeGhost = false;
                }
                else
                {
                    // Doing a dash
                    _dashTime -= Time.deltaTime;
                    ghost.makeGhost = true;
                    // The input is not clamped here, so a full diagonal gives about 1.41 ×
                    // _dashSpeed. With no input, the dash does not move the player.
                    myRigidbody.velocity = moveInput * _dashSpeed;
                    _dashDust.Play();
                }
            }

        } 
        else 
        {
            // Count down the cooldown
            _dashCooldown -= Time.deltaTime;
        }
    }

    private bool IsBackwards()
    {
        // Clamping keeps each sign, so the result is the same as with the raw offset.
        Vector2 aimDirection = new Vector2(Mathf.Clamp(_aimPosition.x,-1f,1f), Mathf.Clamp(_aimPosition.y, -1, 1));
        // Backwards when either axis has aim and movement of opposite signs, and a zero component
        // never counts. For example, aim (1, 0.2) with move (-0.5, 0) returns true.
        if((aimDirection.x < 0 && moveInput.x > 0) ||   
        (aimDirection.y < 0 && moveInput.y > 0) ||  
        (aimDirection.y > 0 && moveInput.y < 0) ||  
        (aimDirection.x > 0 && moveInput.x < 0))
        {
            // You aim in one direction and move in the opposite direction
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the last active child when several are active, or null when none is.
    /// </summary>
    private GameObject GetActiveChild(Transform parent)
    {
        GameObject result = null;
        for (int i = 0; i < parent.childCount; i++) {

            if (parent.GetChild(i).gameObject.activeSelf)
            {
                result = parent.transform.GetChild(i).gameObject;
            }
        }
        return result;
    }

    private void Footstep()
    {
        // The int overload of Random.Range excludes the max, so the index runs from 0 to Count -
        // 1. The list needs at least one clip.
        int randomFootstep = Random.Range(0, _footstepList.Count);
        AudioClip soundToPlay = _footstepList[randomFootstep];
        _audioSrc.PlayOneShot(soundToPlay);
    }
}
