/*
 * Moves a circular body along an aimed straight line in fixed-size steps, bouncing or grinding off
 * solid colliders and collecting damage contacts along the way. Aim must run before Shoot: Aim
 * casts once to build an AimData preview, and Shoot reads its start direction before clearing it.
 * Shoot then runs one outer iteration per frame, splitting that frame's travel into sub-moves at
 * each contact, cutting each sub-move at step boundaries for step callbacks, and resolving the
 * gathered impacts at the frame's end. stepsRemaining is the shared budget: Aim and Shoot turn it
 * into a range, the step loop spends it, and OnDie or Stop zero it to end the move.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Player;
using BeastBreaker.Records;
using TMPro;
using UnityAsync;
using Vo;

namespace BeastBreaker
{
    /// <summary>
    /// Awake reads Entity with GetComponent and uses it right away, so the component has to be
    /// present.
    /// </summary>
    [RequireComponent(typeof(Entity))]
    public class Projectile : MonoBehaviour
    {
        /// <summary>
        /// After a contact the body rests at the hit centroid pushed this many units along the
        /// surface normal, in both Aim's end point and Shoot's position.
        /// </summary>
        public const float kRaycastFudge = 1f;
        /// <summary>
        /// Holds every enabled instance; OnEnable adds it and OnDisable removes it.
        /// </summary>
        public static List<Projectile> allProjectiles = new();

        /// <summary>
        /// angleOffset is added to the aim angle in whatever units GetAngle returns, and delay is
        /// the wait in seconds between leaving aim and starting to move.
        /// </summary>
        [System.Serializable]
        public class ShootModifications
        {
            public float angleOffset = 0;
            public float delay = 0;
            public int shotIndex = 0;
        }
        
        // References
        public Entity entity { get; private set; }
        public Entity shooter { get; private set; }
        public Player.Avatar avatar { get; private set; }
        
        public bool isAvatar => avatar != null;
        
        /// <summary>
        /// Shoot casts this to int and multiplies it by stepSize and scaled frame time, so it acts
        /// as steps per second; it starts at 0.
        /// </summary>
        public Resources.Resource speed { get; private set; }
        public Resources.Resource radius { get; private set; }
        public CollisionValue collision { get; private set; }
        public AimView aimView { get; private set; }
        
        // Behaviour
        [Header("Behaviour")]
        public ShootModifications shootModifications;
        public AimView aimViewPrefab;
        
        // Gameplay
        [Header("Gameplay")]
        public int startRadius = 50;
        
        // Visuals
        [Header("Visuals")]
        public bool rotateTransform = true;
        [SortingLayer]
        public string defaultSortingLayer = "Avatar";
        
        // Movement
        [Header("Movement")]
        public float minSpeed = 100;
        public float maxSpeed = 50000;
        public float startSpeed = 5000;
        public float accelSpeed = 10000;
        public float decelRatio = 1f;
        public float decelDist = 500;
        public float bounceSpeed = 5000;
        public float postMovePause = 0.2f;
        
        // Movement state
        public float movePerSecond { get; private set; }

        public Vector2 moveDir { get; set; }
        public int stepsMoved { get; private set; }
        /// <summary>
        /// Field distance credited against step boundaries; Shoot also declares a local of the same
        /// name, so field writes use this.
        /// </summary>
        public float distanceMoved { get; private set; }
        public float goalDistance { get; private set; }
        public MovePath movePath { get; private set; }
        
        // Locked-in aiming
        private AimData aimData;
        public bool isAiming => aimData != null; // Locked in
        public Vector2 aimTargetPos => isAiming
            ? aimData.end
            : (Vector2) transform.position; // If you are not locked in, aim end should just be next to you
        
        // Area of Effect
        public AoeData aoeData { get; set; }
        
        // Evaluation and resolution
        public int stepsRemaining { get; set; }

        // Callbacks
        public AsyncCallback onStartMove = new();
        public AsyncCallback<MovePath> onUpdate = new();
        public AsyncCallback<Projectile, int, MovePath> onTakeStep = new();
        public AsyncCallback<Projectile, ImpactRecord, MovePath> onImpact = new();
        public AsyncCallback<Projectile, MovePath> onEndMove = new();
        public AsyncCallback<AimData> onAim = new();
        public AsyncCallback onStopAiming = new();
        public AsyncCallback<Projectile, AreaOfEffect> onAoeSpawn = new();
        public AsyncCallback<Projectile, List<Entity>> onAoeOverlap = new();
        
        /// <summary>
        /// Builds the runtime radius, speed and collision values; collision starts with the shared
        /// base modifier from GameSettings.
        /// </summary>
        private void Awake()
        {
            entity = GetComponent<Entity>();
            avatar = GetComponent<Player.Avatar>();

            radius = new Resources.Resource(startRadius);
            speed = new Resources.Resource(0);
            collision = new CollisionValue();
            collision.AddModifier(GameSettings.I.baseCollision);
        }
        
        private void OnEnable()
        {
            allProjectiles.Add(this);
            entity.onDie += OnDie;
        }

        /// <summary>
        /// Runs as async void, so StopAiming's callback can finish after the component is already
        /// disabled.
        /// </summary>
        private async void OnDisable()
        {
            allProjectiles.Remove(this);
            entity.onDie -= OnDie;
            await StopAiming();
        }

        /// <summary>
        /// Zeroing the budget lets a running Shoot finish its current frame and then leave its
        /// outer loop.
        /// </summary>
        private void OnDie(Records.DeathRecord record)
        {
            stepsRemaining = 0;
        }

        /// <summary>
        /// Reuses any existing aim view and only previews the first contact. Example: 5 steps at a
        /// stepSize of 100 gives a range of 500; a hit at distance 320 sets end just off the
        /// surface, bounces endDir, and leaves remainingDist at 180. With no hit, end lies 500
        /// units out and remainingDist is 0.
        /// </summary>
        public async Task Aim(Vector2 direction, Player.Ability.PlayerAbility ability)
        {
            if (aimView == null)
                aimView = Instantiate(aimViewPrefab);
            
            var range = stepsRemaining * GameSettings.I.stepSize;
            
            var angle = direction.GetAngle();
            angle += shootModifications.angleOffset;
            direction = VoHelp2D.GetVector(angle);
            
            aimData = new AimData();
            aimData.start = transform.position;
            aimData.startDir = direction;
            var initialHit = Raycast(direction, range, collision.layerMask);

            if (initialHit)
            {
                aimData.doesBounce = true;
                aimData.endDir = GameManager.BounceAndSnapVectorOffOfSurface(direction, initialHit.normal);
                aimData.end = initialHit.centroid + initialHit.normal * kRaycastFudge;
                aimData.remainingDist = range - initialHit.distance;
            }
            else
            {
                aimData.doesBounce = false;
                aimData.endDir = direction;
                aimData.end = aimData.start + direction * range;
                aimData.remainingDist = 0f;
            }

            aimData.radius = this.radius.amount;
            aimData.aoeData = aoeData;
            aimData.ability = ability;
            
            aimView.ShowAim(aimData);

            await onAim.Invoke(aimData);
        }

        /// <summary>
        /// onStopAiming fires only if aim data was present, so extra calls do not raise it again.
        /// </summary>
        public async Task StopAiming()
        {
            if (aimView != null)
            {
                Destroy(aimView.gameObject);
                aimView = null;
            }
            if (aimData != null)
            {
                aimData = null;
                await onStopAiming.Invoke();
            }
        }

        /// <summary>
        /// Snaps distanceMoved back to the last whole step and drops any fractional progress: 3
        /// steps at a stepSize of 100 gives 300.
        /// </summary>
        public void ResetStepsRemaining(int newRemaining)
        {
            distanceMoved = stepsMoved * GameSettings.I.stepSize;
            stepsRemaining = newRemaining;
        }
        
        /// <summary>
        /// Needs a prior Aim call. An aim with no movement just clears the preview. The start
        /// direction is copied before StopAiming nulls aimData, and range is read after the delay,
        /// so budget changes made during the delay still count.
        /// </summary>
        public async Task Shoot(Entity shooter, float timeFactor = 1f)
        {
            // Cleanup
            if(aimData == null)
            {
                Debug.LogError("Trying to shoot without aiming first!");
                return;
            }

            if (!aimData.hasMovement)
            {
                await StopAiming();
                return;
            }
            
            this.shooter = shooter;
            var startDir = aimData.startDir;

            await StopAiming();

            await Await.Seconds(shootModifications.delay).ConfigureAwait(this);

            var range = stepsRemaining * GameSettings.I.stepSize;

            stepsMoved = 0;
            distanceMoved = 0;
            movePath = new MovePath(transform.position, startDir);
            movePerSecond = startSpeed;
            moveDir = startDir;
            AreaOfEffect overlay = null;

            // A Constant AoE is parented to the body so it moves with it, and its overlaps go out
            // through onAoeOverlap until the move ends.
            if (aoeData != null && aoeData.behavior == AoeBehavior.Constant)
            {
                overlay = Instantiate(aoeData.prefab);
                overlay.transform.SetParent(transform);
                overlay.transform.position = transform.position;
                overlay.transform.up = moveDir;
                overlay.onAddEntities += OnAoeOverlap;
            }
            
            if(rotateTransform)
                transform.right = moveDir;

            var lastHitEntities = new List<Entity>();
            await onStartMove.Invoke();
            
            // Time scale starts at secondsPerSecond * timeFactor and grows each frame by
            // secondsSpeedUp * frame time, so long moves speed up as they go.
            var speedUp = GameSettings.I.secondsPerSecond * timeFactor;
            
            while (stepsRemaining > 0)
            {
                speedUp += GameSettings.I.secondsSpeedUp * World.deltaTime;
                var deltaTime = World.deltaTime * speedUp;
                
                // Frame travel is speed steps per scaled second, capped at the distance left in
                // range plus one unit. Example: speed 3, stepSize 100 and a scaled delta of 0.02
                // gives 6 units.
                var moveAmount = Mathf.Min(
                    (int)speed * GameSettings.I.stepSize * deltaTime,
                    (range - this.distanceMoved) + 1f 
                );

                var distanceMoved = 0f;

                var impacts = new List<ImpactRecord>();

                // Limits a frame to 25 sub-moves, because a grind keeps moveAmount above zero and
                // would otherwise keep looping along surfaces.
                var safety = 25;
                
                while (moveAmount > 0 && safety-- > 0)
                {
                    var startPos = transform.position;
                    var moveDir = this.moveDir;
                    // Two casts cover the same path: solid obstacles on the collision mask and
                    // damage targets on the damage mask; an obstacle hit takes priority.
                    var hit = Raycast(this.moveDir, moveAmount, collision.layerMask);
                    var damageHit = Raycast(this.moveDir, moveAmount, GameSettings.I.damageCollisionMask);
                    
                    if (hit)
                    {
                        var entity = hit.collider.GetComponent<Entity>();
                        var tile = hit.collider.GetComponent<Beasts.Tiles.Tile>();
                        
                        var moveDist = (hit.centroid - (Vector2) transform.position).magnitude;

                        // Get grind vector option 1
                        var grindSnap = new Vector2(-hit.normal.y, hit.normal.x);

                        if (Vector2.Dot(this.moveDir, grindSnap) < 0f)
                            grindSnap = grindSnap * -1f;
                        
                        // Only a grindable tile struck at less than MAX_GRIND_ANGLE from the
                        // tangent grinds. Grinding spends the distance to contact and goes on
                        // along the tangent with what remains, while a bounce zeroes moveAmount
                        // and ends the frame's travel.
                        var grind = tile && tile.isGrindableSurface
                                    && Vector2.Angle(this.moveDir, grindSnap) < Constants.MAX_GRIND_ANGLE;

                        // Keeps the direction from before the contact for the impact record.
                        var endDir = this.moveDir;

                        if (grind)
                        {
                            distanceMoved += moveDist;
                            moveAmount -= moveDist;
                            this.moveDir = grindSnap * this.moveDir.magnitude;
                        }
                        else
                        {
                            // Always step onto the contact point when bouncing
                            distanceMoved += moveDist;
                            moveAmount = 0;
                            this.moveDir = GameManager.BounceAndSnapVectorOffOfSurface(this.moveDir, hit.normal);
                        }

                        transform.position = hit.centroid + hit.normal * kRaycastFudge;

                        if (rotateTransform)
                            transform.right = this.moveDir;
                        
                        var record = new ImpactRecord(this, transform.position, endDir,
                            this.moveDir, hit.normal, 1, false, grind);
                        record.didHitArena = hit.collider.CompareTag("Arena");
                        record.AddEntity(entity);
                        impacts.Add(record);
                    }
                    else if (damageHit)
                    {
                        // It's not an obstacle but it could still do damage
                        var hits = new RaycastHit2D[16];

                        var aoe = new ContactFilter2D();
                        aoe.SetLayerMask(GameSettings.I.damageCollisionMask);

                        var overlaps = new List<Entity>();
                        var hitArena = false;
                        
                        var hitCount = Physics2D.CircleCast(transform.position, radius.amount, moveDir, aoe, hits, moveAmount);
                        
                        for (var i = 0; i < hitCount && i < 16; i++)
                        {
                            var entity = hits[i].collider.GetComponent<Entity>();
                            if (entity != null && !overlaps.Contains(entity))
                                overlaps.Add(entity);

                            if (hits[i].collider.CompareTag("Arena"))
                                hitArena = true;
                        }
                        
                        transform.position += (Vector3) moveDir * moveAmount;
                        distanceMoved += moveAmount;
                        moveAmount = 0f;
                        var record = new ImpactRecord(this, transform.position, moveDir, moveDir, -moveDir, hitCount, true, false);
                        record.didHitArena = hitArena;
                        var newLast = new List<Entity>();
                        foreach (var entity in overlaps)
                        {
                            newLast.Add(entity);
                            
                            // Continous damage list stuff
                            var isNewEntity = false;
                            // Entities linked to one touched in the previous sub-move set
                            // isNewEntity, and only those where it stays false are recorded, so a
                            // continuous overlap is reported once and not every frame.
                            foreach (var last in lastHitEntities)
                            {
                                if (Entity.IsLinked(last, entity))
                                {
                                    isNewEntity = true;
                                    break;
                                }
                            }

                            if(!isNewEntity)
                                record.AddEntity(entity);
                        }
                        // A plain move with no contact clears this list, so an entity touched
                        // again after a gap is recorded again.
                        lastHitEntities = newLast;
                        
                        // Only records holding new entities become impacts.
                        if(record.hitEntities.Count > 0)
                            impacts.Add(record);
                    }
                    else
                    {
                        // Just a move
                        transform.position += (Vector3) moveDir * moveAmount;
                        distanceMoved += moveAmount;
                        moveAmount = 0f;

                        if (lastHitEntities.Count > 0)
                            lastHitEntities.Clear();
                    }

                    // Cuts the sub-move at each stepSize boundary it crosses and places position
                    // and direction there by linear interpolation. Example: stepSize 100, field
                    // distance 250 and a 180-unit move stop at 300 (fraction 50/180) and 400
                    // (150/180), then add the last 30 to reach 430.
                    var posDelta = transform.position - startPos;
                    var totalMag = posDelta.magnitude;
                    var dirDelta = this.moveDir - moveDir;
                    var distGoal = totalMag;

                    // The comparison is strict and the field never passes the next boundary, so a
                    // move ending exactly on a boundary counts that step only after further
                    // travel, and a zero-length move never reaches the division by totalMag.
                    while ((stepsMoved + 1) * GameSettings.I.stepSize < this.distanceMoved + distGoal)
                    {
                        var distAdded = ((stepsMoved + 1) * GameSettings.I.stepSize) - this.distanceMoved;
                        this.distanceMoved += distAdded;
                        distGoal -= distAdded;
                        stepsMoved++;
                        stepsRemaining--;
                        
                        transform.position = startPos + posDelta * (1f - (distGoal / totalMag));
                        this.moveDir = moveDir + dirDelta * (1f - (distGoal / totalMag));

                        // Step interval aoe
                        if (aoeData != null
                            && aoeData.behavior == AoeBehavior.StepInterval
                            && stepsMoved % aoeData.stepInterval == 0)
                        {
                            FlashAoe(transform.position, this.moveDir);
                        }
                        
                        // Each step is awaited before the next, so step listeners see the
                        // interpolated position.
                        await onTakeStep.Invoke(this, stepsMoved, movePath);                        
                    }
                    
                    // Restores the true end of the sub-move after the step interpolation has moved
                    // the transform.
                    this.distanceMoved = this.distanceMoved + distGoal;
                    transform.position = startPos + posDelta;
                    this.moveDir = moveDir + dirDelta;
                }

                // Impacts are resolved only after the frame's travel is done: each is added to the
                // path, may flash an AoE, goes to onImpact, and is then applied to each hit entity
                // in turn.
                var records = new List<ImpactRecord>();
                records.AddRange(impacts);
                
                foreach (var record in records)
                {
                    movePath.AddImpact(record);

                    if (aoeData != null)
                    {
                        // FirstBounce flashes only when this is the path's first impact. FlashAoe
                        // is started without being awaited here, so movement goes on while it
                        // plays.
                        var aoeFirstBounce = aoeData.behavior == AoeBehavior.FirstBounce
                                           && movePath.impacts.Count == 1;
                        
                        if (aoeData.behavior == AoeBehavior.EveryBounce || aoeFirstBounce)
                            FlashAoe(record);
                    }

                    await onImpact.Invoke(this, record, movePath);

                    foreach (var hit in record.hitEntities)
                    {
                        await hit.Impact(record);
                    }
                    
                    // Bounces and grinds set movePerSecond to bounceSpeed.
                    if (record.isBounce || record.isGrind)
                    {
                        movePerSecond = bounceSpeed;
                    }
                }
                
                // Listeners get the path once per frame, and then the loop waits for the next
                // Update.
                await onUpdate.Invoke(movePath);
                await Await.NextUpdate().ConfigureAwait(this);
            }            
            
            if(overlay != null)
                Destroy(overlay.gameObject);
            
            // Closes the path at the final position; an EndOfMove AoE waits postMovePause and then
            // another 0.3 seconds before flashing.
            movePath.Complete(transform.position, moveDir);

            await Await.Seconds(postMovePause).ConfigureAwait(this);    
            
            if (aoeData != null && aoeData.behavior == AoeBehavior.EndOfMove)
            {
                await Await.Seconds(0.3f).ConfigureAwait(this);
                await FlashAoe(transform.position, moveDir).ConfigureAwait(this);
            }
            
            await onEndMove.Invoke(this, movePath);
        }

        // Flash off aoe from a new impact.
        public async Task FlashAoe(ImpactRecord impact)
        {
            // Orients the flash by the direction the body had before the impact.
            await FlashAoe(impact.pos, impact.preImpactDir).ConfigureAwait(this);
        }

        // Flash off aoe at a given position and direction
        public async Task FlashAoe(Vector2 position, Vector2 dir)
        {
            if (aoeData == null)
                return;
            
            await FlashAoe(aoeData.prefab, position, dir);
        }
        
        // Override flash off with a specific aoe prefab.
        public async Task FlashAoe(AreaOfEffect prefab, Vector2 position, Vector2 dir)
        {
            // The instance faces dir through its up vector. onAoeSpawn is raised before the
            // overlap handler is attached, and the call returns after FlashAndDie completes.
            var aoe = Instantiate(prefab);
            aoe.transform.position = position;
            aoe.transform.up = dir;
            onAoeSpawn?.Invoke(this, aoe);
            aoe.onAddEntities += OnAoeOverlap;
            await aoe.FlashAndDie().ConfigureAwait(this);
        }

        /// <summary>
        /// Passes AoE overlaps from Constant overlays and flashed instances on to onAoeOverlap with
        /// this body attached.
        /// </summary>
        private void OnAoeOverlap(List<Entity> aoeOverlaps)
        {
            onAoeOverlap?.Invoke(this, aoeOverlaps);
        }
        
        /// <summary>
        /// Like OnDie, it ends a running Shoot after its current frame.
        /// </summary>
        public void Stop()
        {
            stepsRemaining = 0;
        }
        
        // Raycast wrappers
        private RaycastHit2D Raycast(Vector2 vector, LayerMask collisionMask)
        {
            return Raycast(vector.normalized, vector.magnitude, collisionMask);
        }

        /// <summary>
        /// Every cast sweeps a circle of the current radius from the current position, so contacts
        /// take the body's size into account.
        /// </summary>
        private RaycastHit2D Raycast(Vector2 dir, float dist, LayerMask collisionMask)
        {
            return Physics2D.CircleCast(transform.position, radius.amount, dir, dist, collisionMask);
        }

        // Helper debugs
        private void OnDrawGizmos()
        {
            // Draws the serialized startRadius, not the runtime radius value.
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, startRadius);
        }
    }
}
