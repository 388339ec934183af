/*
 * Dents a vehicle on hard impacts and can spring it back into shape. lateStart takes a snapshot of
 * the original vertices of each visual mesh and each collider mesh, plus each node's rest position
 * and signed angles. Every later step measures against those snapshots, so lateStart must run
 * before any collision. OnCollisionEnter pushes vertices and nodes near each contact along the
 * scaled impact velocity, never further than maxDeform from the snapshot. While the car is awake
 * and bouncing is enabled, Update eases everything back by a fraction each frame, then snaps nodes
 * and colliders to their originals.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarDamage : MonoBehaviour
{

    /// <summary>
    /// When true, Update eases the car back after every hit; otherwise easing only runs after
    /// DoBounce sets m_doBounce.
    /// </summary>
    public bool autoBounce;
    public List<MeshFilter> DeformMeshes; //list of meshes to deform 
    public List<Transform> DeformNodes; //list of suspension and wheel(s) to deform.
    public List<MeshCollider> DeformColliders; //Colliders to deform based on the mesh(es) above.

    private VertexData[] m_meshData; //permanent data relating to the respective mesh
    private VertexData[] m_colliderData; //permanent data relating to the respective collider

    private Vector3[] m_permaNodes; //original local position of the nodes
    private Vector3[] m_permaNodeAngles; //original local rotation of the nodes - in vector format for easy Lerping

    private bool[] m_nodeModified; //whether the node has been modified this collision (to prevent double displacement during a single collision)
    private bool m_doBounce; //are we bouncing back to OG
    /// <summary>
    /// Holds one snapshot of vertex positions. The index order matches the mesh it was copied from,
    /// which DeformMesh and BounceMesh rely on when they pair vertices by index.
    /// </summary>
    private class VertexData
    {

        public Vector3[] permaVerts;

        public VertexData()
        {
        }
    }
    public float minForce = 1.0f; //minimum relative force to trigger the damage
    public float multiplier = 0.1f; //multiplier applied on collision force.
    public float deformRadius = 1.0f; //deform displacement distance/2
    public float deformNoise = 0.1f; //adjust his to give a bit more randomness to the effect, try not to keep it to high
    public float deformNodeRadius = 0.5f; //deform radius for the nodes
    /// <summary>
    /// Measured per vertex and per node position from the snapshot, so repeated hits never push a
    /// point further than this from where it started.
    /// </summary>
    public float maxDeform = 0.5f; //maximum distance the mesh vertices can be displaced
    public float maxNodeRotationStep = 10; //maximum degree that a node can rotate in one step
    public float maxNodeRotation = 14f; //total max rotation of nodes on any 1 axis
    public float bounceBackSpeed = 2;//speed at which the mesh will bounce back (0 to disable)
    /// <summary>
    /// Compared against position offsets; BounceNode allows twice this value for angle offsets.
    /// </summary>
    public float bounceBackSleepCap = 0.002f;//the cap at which the bounce back will stop
    public bool doRecalculateNormals = true;
    public bool doRecalculateBounds = true;
    /// <summary>
    /// Starts true, so Update does nothing until the first collision that reaches minForce clears
    /// it.
    /// </summary>
    private bool m_sleep = true;

    void Start(){
        lateStart();
    }

    /// <summary>
    /// Copies the current vertices of each mesh and each collider's sharedMesh, and each node's
    /// local position and signed angles. The doubleDecker parameter is not read. Calling this again
    /// takes the snapshots from whatever shape the car has at that moment.
    /// </summary>
    public void lateStart(bool doubleDecker = false)
    { //request list data
        m_meshData = new VertexData[DeformMeshes.Count];
        for (var i = 0; i < DeformMeshes.Count; i++)
        {
            m_meshData[i] = new VertexData();
            m_meshData[i].permaVerts = DeformMeshes[i].mesh.vertices;
        }
        m_colliderData = new VertexData[DeformColliders.Count];
        for (var i = 0; i < DeformColliders.Count; i++)
        {
            m_colliderData[i] = new VertexData();
            m_colliderData[i].permaVerts = DeformColliders[i].sharedMesh.vertices;
        }
        m_permaNodes = new Vector3[DeformNodes.Count];
        m_permaNodeAngles = new Vector3[DeformNodes.Count];
        m_nodeModified = new bool[DeformNodes.Count];
        for (var i = 0; i < DeformNodes.Count; i++)
        {
            m_permaNodes[i] = DeformNodes[i].localPosition;
            m_permaNodeAngles[i] = AnglesToVector(DeformNodes[i].localEulerAngles);
        }
    }

    /// <summary>
    /// For every contact that is not on a wheel, converts the world contact point into the mesh's
    /// local space. Each vertex within deformRadius moves by contactForce, scaled linearly by how
    /// close it is, plus random noise. For example, with deformRadius 1, a vertex 0.25 away gets
    /// 0.75 of the force. A vertex that ends up more than maxDeform from originalMesh is pulled
    /// back onto that limit along the same direction.
    /// </summary>
    private void DeformMesh(Mesh mesh, Vector3[] originalMesh, Transform localTransform, ContactPoint[] contactPoints, Vector3 contactForce)
    {
        var vertices = mesh.vertices;
        foreach (ContactPoint contact in contactPoints)
        {
            // Contacts on wheel colliders are skipped, so the wheels never dent the body.
            if (contact.thisCollider.GetType() == typeof(WheelCollider))
            {
                continue;
            }
            Vector3 p = localTransform.InverseTransformPoint(contact.point);
            for (int i = 0; i < vertices.Length; i++)
            {
                float distance = (p - vertices[i]).magnitude;
                if (distance < deformRadius)
                {
                    vertices[i] += contactForce * (deformRadius - distance) / deformRadius + Random.onUnitSphere * deformNoise;
                    Vector3 dif = vertices[i] - originalMesh[i];
                    if (dif.magnitude > maxDeform)
                    {
                        vertices[i] = originalMesh[i] + dif.normalized * maxDeform;
                    }
                }
            }
        }
        // Unity hands back a copy of the vertex array, so the changed array must be written back.
        // Normals and bounds are rebuilt so lighting and culling follow the new shape.
        mesh.vertices = vertices;
        if (doRecalculateNormals)
        {
            mesh.RecalculateNormals();
        }
        if (doRecalculateBounds)
        {
            mesh.RecalculateBounds();
        }
    }

    /// <summary>
    /// contactPoint and contactVector are in this car's local space, so the node's world position
    /// is converted into the same space first. Within deformRadius the node is pushed like a vertex
    /// and capped at maxDeform. Within deformNodeRadius it also turns by a random amount of up to
    /// maxNodeRotationStep times displacementRatio. Returning true lets OnCollisionEnter leave this
    /// node alone for the rest of the collision.
    /// </summary>
    private bool DeformNode(Transform T, Vector3 originalLocalPos, Vector3 originalLocalRot, Vector3 contactPoint, Vector3 contactVector)
    {
        bool result = false;
        Vector3 p = transform.InverseTransformPoint(T.position);
        float distance = (contactPoint - p).magnitude;
        float displacementRatio = 0;
        if (distance < deformRadius)
        {
            displacementRatio = (deformRadius - distance) / deformRadius;
            T.localPosition += contactVector * displacementRatio + Random.onUnitSphere * deformNoise;
            Vector3 dif = T.localPosition - originalLocalPos;
            if (dif.magnitude > maxDeform)
            {
                T.localPosition = originalLocalPos + dif.normalized * maxDeform;
            }
            result = true;
        }
        // displacementRatio is still 0 when the node lies outside deformRadius. In that case the
        // rotation step is zero, yet the method still returns true.
        if (distance < deformNodeRadius)
        {
            // The clamp bounds come from the original angles, so over any number of hits each axis
            // stays within maxNodeRotation degrees of them.
            Vector3 A = AnglesToVector(T.localEulerAngles);
            Vector3 O = new Vector3(maxNodeRotation, maxNodeRotation, maxNodeRotation);
            Vector3 maxOffset = originalLocalRot + O;
            Vector3 minOffset = originalLocalRot - O;
            A += displacementRatio * Random.onUnitSphere * maxNodeRotationStep;
            T.localEulerAngles = new Vector3(Mathf.Clamp(A.x, minOffset.x, maxOffset.x), Mathf.Clamp(A.y, minOffset.y, maxOffset.y), Mathf.Clamp(A.z, minOffset.z, maxOffset.z));
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Moves every vertex a bounceDelta fraction of the way back, so the gap shrinks geometrically;
    /// with bounceDelta 0.1, an offset of 0.5 becomes 0.45. Returns true only when every offset,
    /// measured before this move, is below bounceBackSleepCap.
    /// </summary>
    private bool BounceMesh(Mesh mesh, Vector3[] originalMesh, float bounceDelta)
    {
        bool result = true;
        var vertices = mesh.vertices;
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 dif = originalMesh[i] - vertices[i];
            vertices[i] += dif * bounceDelta;
            if (dif.magnitude >= bounceBackSleepCap)
            {
                result = false;
            }
        }
        mesh.vertices = vertices;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        return result;
    }

    /// <summary>
    /// Eases the position and the signed angles toward the originals by the same fraction. Returns
    /// true when the position gap is under bounceBackSleepCap and the angle gap is under twice
    /// that, both measured before this step.
    /// </summary>
    private bool BounceNode(Transform T, Vector3 originalLocalPos, Vector3 originalLocalAngles, float bounceDelta)
    {
        Vector3 dif = originalLocalPos - T.localPosition;
        T.localPosition += dif * bounceDelta;
        Vector3 A = AnglesToVector(T.localEulerAngles);
        Vector3 dif2 = originalLocalAngles - A;
        A += dif2 * bounceDelta;
        T.localEulerAngles = A;
        return (dif.magnitude < bounceBackSleepCap && dif2.magnitude < bounceBackSleepCap * 2);
    }

    private void RestoreNode(Transform T, Vector3 originalLocalPos, Vector3 originalLocalAngles)
    {
        T.localPosition = originalLocalPos;
        T.localEulerAngles = originalLocalAngles;
    }

    /// <summary>
    /// Maps Unity's 0..360 Euler angles to -180..180, so subtraction and easing go the short way
    /// round; for example, 350 becomes -10.
    /// </summary>
    private Vector3 AnglesToVector(Vector3 Angles)
    {
        if (Angles.x > 180)
        {
            Angles.x = -360 + Angles.x;
        }
        if (Angles.y > 180)
        {
            Angles.y = -360 + Angles.y;
        }
        if (Angles.z > 180)
        {
            Angles.z = -360 + Angles.z;
        }
        return Angles;
    }
    /// <summary>
    /// Gives each collider a fresh mesh built from the snapshot vertices and the current triangles.
    /// This is the only place collider shapes are restored.
    /// </summary>
    private void RestoreColliders(){
        if(DeformColliders.Count>0){
            // Saved before any collider mesh is replaced and written back after the loop.
            Vector3 centerOfMass = rigidbody.centerOfMass;
            for(var i = 0; i<DeformColliders.Count; i++){
                Mesh newMesh = new Mesh();
                newMesh.vertices = m_colliderData[i].permaVerts;
                newMesh.triangles = DeformColliders[i].sharedMesh.triangles;
                newMesh.RecalculateNormals();
                newMesh.RecalculateBounds();
                DeformColliders[i].sharedMesh = newMesh;
            }
            rigidbody.centerOfMass = centerOfMass; //not sure why this is needed, but it fixes a bug with the center of mass being modified
        }
    }
    /// <summary>
    /// The impact becomes a local-space vector scaled by multiplier*0.1. With multiplier 0.1, a 20
    /// m/s hit moves a vertex right at the contact point by 0.2, before noise and the maxDeform
    /// cap.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude >= minForce)
        { //min force requirement
            // Waking the car lets Update start easing the damage back, if bouncing is enabled.
            m_sleep = false;
            Vector3 hit = transform.InverseTransformDirection(collision.relativeVelocity) * multiplier*0.1f;


            for (int i = 0; i < DeformMeshes.Count; i++)
            { //deform meshes
                DeformMesh(DeformMeshes[i].mesh, m_meshData[i].permaVerts, DeformMeshes[i].transform, collision.contacts, hit);
            }
            if (DeformColliders.Count > 0)
            {
                Vector3 centerOfMass = rigidbody.centerOfMass;
                //Create a new mesh - otherwise you just bend the cars physical footprint, which would be bad.
                for(var i = 0; i<DeformColliders.Count; i++){
                    Mesh meshCopy = new Mesh();
                    // Starting from the collider's current vertices lets dents build up over
                    // several hits, while m_colliderData still caps them against the original
                    // shape.
                    meshCopy.vertices = DeformColliders[i].sharedMesh.vertices;//template our vers from the original collider
                    meshCopy.triangles = DeformColliders[i].sharedMesh.triangles; //and get our triangles from the original too - as deforming doesnt change our vertice indexes
                    DeformMesh(meshCopy, m_colliderData[i].permaVerts, DeformColliders[i].transform, collision.contacts, hit);
                    DeformColliders[i].sharedMesh = meshCopy; //last but not least, attach to our deformation collider
                }

                rigidbody.centerOfMass = centerOfMass;
            }

            for (int i = 0; i < DeformNodes.Count; i++)
            { //deform suspension and wheels
                // Cleared at each collision so a node moves at most once per collision, however
                // many contacts lie near it.
                m_nodeModified[i] = false;
            }
            for (int i = 0; i < collision.contacts.Length; i++)
            {
                if (collision.contacts[i].thisCollider.GetType() == typeof(WheelCollider))
                {
                    continue;
                }
                // Local-space contact point, in the same space that DeformNode converts the node
                // position into.
                Vector3 p = transform.InverseTransformPoint(collision.contacts[i].point);
                for (int j = 0; j < DeformNodes.Count; j++)
                {
                    if (!m_nodeModified[j])
                    {
                        m_nodeModified[j] = DeformNode(DeformNodes[j], m_permaNodes[j], m_permaNodeAngles[j], p, hit);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts an easing cycle even when autoBounce is off; Update clears m_doBounce in its final
    /// stage.
    /// </summary>
    private void DoBounce()
    {
        m_doBounce = true;
        m_sleep = false;
    }

    void Update()
    {
        if (!m_sleep)
        {
            if (autoBounce || m_doBounce)
            {
                if (bounceBackSpeed > 0)
                {
                    // Example: at 60 fps with bounceBackSpeed 2, bounceDelta is about 0.033, so
                    // each part closes about 3.3% of its remaining gap in that frame.
                    float bounceDelta = Time.deltaTime * bounceBackSpeed;
                    m_sleep = true;
                    for (int i = 0; i < DeformMeshes.Count; i++)
                    { //bounce back the meshes
                        if (!BounceMesh(DeformMeshes[i].mesh, m_meshData[i].permaVerts, bounceDelta))
                        {
                            m_sleep = false;
                        }
                    }
                    for (int i = 0; i < DeformNodes.Count; i++)
                    { //bounce back the suspension and wheels
                        if (!BounceNode(DeformNodes[i], m_permaNodes[i], m_permaNodeAngles[i], bounceDelta))
                        {
                            m_sleep = false;
                        }
                    }
                    // Colliders stay dented during the easing and jump back only here.
                    if (m_sleep)
                    { //final stage - restore all nodes from floating point calculations.
                        m_doBounce = false;
                        for (int i = 0; i < DeformNodes.Count; i++)
                        { //restore node to remove fp errors
                            RestoreNode(DeformNodes[i], m_permaNodes[i], m_permaNodeAngles[i]);
                        }
                        RestoreColliders();
                    }
                }
            }
        }
    }
}
