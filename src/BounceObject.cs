/*
 * When the player enters the trigger while alive and in the air, launches them upward. It plays
 * either the bounce animation with an effect, or only an alternate effect when noAnimation is set,
 * and spends one of the player's remaining jumps unless double jump is enabled. ResetBounce clears
 * the animator's Bounce flag again.
 */
using UnityEngine;

public class BounceObject : MonoBehaviour
{
    public float bouncePower;
    private Animator _animator;
    private CharacterBehavior _charBehavior;
    public bool noAnimation;
    
    void Awake()
    {
         _animator = GetComponent<Animator>();
    }
    
    void Start()
    {
        _charBehavior = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterBehavior>();
    }
    
    void OnTriggerEnter2D(Collider2D col)
    {
            if(col.gameObject.tag == "Player")
            {
                if(_charBehavior.BehaviorState.IsDead)
                {
                    return;
                }
                // Grounded players are ignored, so walking onto the object does not bounce them.
                if(_charBehavior._controller.State.IsGrounded)
                {
                    return;
                }
                
                if(!noAnimation)
                {
                CorgiTools.UpdateAnimatorBool(_animator, "Bounce", true);
                EffectManager.Instance.PlayingEffect("Bounce",new Vector3(transform.position.x,transform.position.y + 1f,transform.position.z));
                }else{
                EffectManager.Instance.PlayingEffect("BounceH",new Vector3(transform.position.x,transform.position.y + 1f,transform.position.z));
                }
                
                // v = sqrt(2·h·|g|) is the launch speed that peaks at height bouncePower; e.g.
                // bouncePower 2 and gravity -30 give sqrt(120) ≈ 10.95.
                _charBehavior._controller.SetVerticalForce(Mathf.Sqrt(2f * bouncePower * Mathf.Abs(_charBehavior._controller.Parameters.Gravity)));
                if(!DataMagic.Instance.doubleJump)
                {
                    _charBehavior.BehaviorState.NumberOfJumpsLeft--;
                }
                

            }
    }
    
    void ResetBounce()
    {
        CorgiTools.UpdateAnimatorBool(_animator, "Bounce", false);
    }
}
