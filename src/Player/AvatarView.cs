/*
 * Turns projectile and avatar events into visuals: Animator triggers, swapping between hand
 * objects, alternating footstep effects and rotating the rig toward movement or aim directions.
 * Handlers are subscribed in OnEnable and removed in OnDisable, using the references cached in
 * Awake. Each frame, Update runs a damped spring that squashes and stretches root1 based on how
 * far the object moved since the last frame. Impacts and the ends of moves set that spring's value
 * directly.
 */
using BeastBreaker.Effects;
using BeastBreaker.Records;
using DG.Tweening;
using Rewired;
using UnityEngine;

namespace BeastBreaker.Player
{
    [RequireComponent(typeof(Avatar))]
    [RequireComponent(typeof(Projectile))]
    [RequireComponent(typeof(Animator))]
    public class AvatarView : MonoBehaviour
    {
        /// <summary>
        /// root1 takes the facing rotation and the stretch scale, and root2 gets the opposite
        /// rotation, which undoes root1's turn for whatever sits under it.
        /// </summary>
        public Transform root1;
        public Transform root2;
        public Transform lookBone;
        public Transform aimBone;
        public GameObject emptyHandGameObject;
        public GameObject fullHandGameObject;
        public Transform stepPlacement1;
        public Transform stepPlacement2;
        public StepEffect stepEffectPrefab;
        public float stretchMod = 1;
        public float stretchMax = 0.8f;
        public float stretchSpring = 10;
        public float stretchDamp = 10;

        public Avatar avatar { get; private set; }

        public Animator animator { get; private set; }

        public Projectile projectile { get; private set; }

        /// <summary>
        /// Spring state: stretch is the current deformation and stretchVel its rate of change.
        /// </summary>
        private float stretch;
        private float stretchVel;
        private Vector2 lastPos;
        /// <summary>
        /// Toggles between 0 and 1 so that footsteps alternate between the two placements.
        /// </summary>
        private int stepIndex;
        private float crawlTimeStart;

        private void Awake()
        {
            avatar = GetComponent<Avatar>();
            animator = GetComponent<Animator>();
            projectile = GetComponent<Projectile>();
        }

        private void OnEnable()
        {
            // Resetting lastPos on enable keeps a teleport while disabled from counting as
            // movement in the first Update.
            lastPos = transform.position;
            projectile.onStartMove += OnStartMove;
            projectile.onTakeStep += OnTakeStep;
            projectile.onImpact += OnImpact;
            projectile.onEndMove += OnEndMove;
            projectile.onAim += OnAim;
            projectile.onStopAiming += OnStopAiming;
            avatar.onLeaveOverlapStart += OnLeaveOverlapStart;
            avatar.onLeaveOverlapStop += OnLeaveOverlapStop;
            avatar.entity.onDie += OnDie;
        }

        private void OnDisable()
        {
            projectile.onStartMove -= OnStartMove;
            projectile.onTakeStep -= OnTakeStep;
            projectile.onImpact -= OnImpact;
            projectile.onEndMove -= OnEndMove;
            projectile.onAim -= OnAim;
            projectile.onStopAiming -= OnStopAiming;
            avatar.onLeaveOverlapStart -= OnLeaveOverlapStart;
            avatar.onLeaveOverlapStop -= OnLeaveOverlapStop;
            avatar.entity.onDie -= OnDie;
        }

        private void Update()
        {
            Vector2 pos = transform.position;
            float moveDist = (lastPos - pos).magnitude;
            lastPos = pos;
            // Movement pushes the spring's velocity. For example, 100 units moved in a frame with
            // stretchMod 1 adds 1. The stretch is clamped to plus or minus stretchMax, then a
            // spring term stretchSpring times stretch and a damping term stretchDamp pull it back
            // toward zero.
            stretchVel += moveDist * 0.01f * stretchMod;
            stretch += stretchVel * Time.deltaTime;
            stretch = Mathf.Clamp(stretch, -stretchMax, stretchMax);
            stretchVel -= (stretchSpring * stretch + stretchVel * stretchDamp) * Time.deltaTime;
            // Width grows by the stretch as height shrinks by it, giving a squash-and-stretch
            // look.
            root1.localScale = new Vector3(1 + stretch, 1 - stretch, 1);
            if (avatar.isLeavingOverlap && avatar.leaveOverlapDir != Vector2.zero)
            {
                FaceDirection(avatar.leaveOverlapDir);
            }
        }

        private void OnStartMove()
        {
            ShowFullHand();
            animator.SetTrigger("Run");
        }

        /// <summary>
        /// The last step, when stepsRemaining is 1 or less, ends the run just like OnEndMove. Every
        /// step spawns an unparented footstep effect rotated to the move direction.
        /// </summary>
        private void OnTakeStep(Projectile projectile, int stepCount, MovePath movePath)
        {
            FaceDirection(projectile.moveDir);
            if (projectile.stepsRemaining <= 1)
            {
                ShowEmptyHand();
                StopAnimation(projectile);
                stretch = 0;
            }
            var stepEffect = Instantiate(stepEffectPrefab);
            if (stepIndex == 0)
            {
                stepEffect.transform.position = stepPlacement1.position;
                stepEffect.transform.rotation = Vo.VoHelp2D.GetQuaternion(Vo.VoHelp2D.GetAngle(projectile.moveDir));
                stepIndex = 1;
            }
            else if (stepIndex == 1)
            {
                stepEffect.transform.position = stepPlacement2.position;
                stepEffect.transform.rotation = Vo.VoHelp2D.GetQuaternion(Vo.VoHelp2D.GetAngle(projectile.moveDir));
                stepIndex = 0;
            }
        }

        private void OnImpact(Projectile projectile, ImpactRecord impact, MovePath movePath)
        {
            // A hit snaps to full squash and turns the character toward the surface, opposite its
            // normal.
            stretch = -stretchMax;
            FaceDirection(-impact.normalDir);
        }

        private void OnEndMove(Projectile projectile, MovePath movePath)
        {
            ShowEmptyHand();
            StopAnimation(projectile);
            stretch = 0;
        }

        private void OnAim(AimData aimData)
        {
            if (aimData.hasMovement)
            {
                FaceDirection(aimData.startDir);
                ShowFullHand();
            }
            else
            {
                // When the aim has no movement the body turns but the aim bone stays where it is.
                FaceDirection(aimData.startDir, false);
                ShowEmptyHand();
            }
        }

        private void OnStopAiming()
        {
            ShowEmptyHand();
        }

        private void OnLeaveOverlapStart()
        {
            animator.SetTrigger("Crawl");
            crawlTimeStart = Time.time;
        }

        private void OnLeaveOverlapStop()
        {
            // A crawl shorter than 0.15 seconds goes straight to Idle and skips the StopCrawl
            // animation.
            if (Time.time - crawlTimeStart < 0.15f)
            {
                animator.SetTrigger("Idle");
            }
            else
            {
                animator.SetTrigger("StopCrawl");
            }
        }

        private void OnDie(DeathRecord record)
        {
            animator.SetTrigger("Die");
        }

        private void StopAnimation(Projectile projectile)
        {
            // The larger axis picks the stop animation. Equal x and y fall through to the vertical
            // cases, and a zero direction gives StopDown.
            if (Mathf.Abs(projectile.moveDir.x) > Mathf.Abs(projectile.moveDir.y))
            {
                animator.SetTrigger("StopSide");
            }
            else if (projectile.moveDir.y > 0)
            {
                animator.SetTrigger("StopUp");
            }
            else
            {
                animator.SetTrigger("StopDown");
            }
        }

        private void ShowFullHand()
        {
            fullHandGameObject.SetActive(true);
            emptyHandGameObject.SetActive(false);
        }

        private void ShowEmptyHand()
        {
            emptyHandGameObject.SetActive(true);
            fullHandGameObject.SetActive(false);
        }

        /// <summary>
        /// Angles past plus or minus 90 keep normal scale and tilt the aim bone by angle minus 180.
        /// Others mirror the whole object on X and use the angle as is. For example, 135 gives
        /// scale (1,1,1) and an aim rotation of -45, while 45 gives (-1,1,1) and 45.
        /// </summary>
        private void FaceDirection(Vector2 direction, bool moveAimBone = true)
        {
            float rotFactor = 0;
            float angle = Vo.VoHelp2D.GetAngle(direction);
            root1.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            root2.localRotation = Quaternion.AngleAxis(-angle, Vector3.forward);
            if (angle < -90 || angle > 90)
            {
                transform.localScale = new Vector3(1, 1, 1);
                rotFactor = angle - 180;
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
                rotFactor = angle;
            }
            if (moveAimBone)
            {
                aimBone.rotation = Quaternion.AngleAxis(rotFactor, Vector3.forward);
            }
        }
    }
}
