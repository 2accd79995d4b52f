using UnityEngine;

public class C_ParticleManager : MonoBehaviour {

 public static C_ParticleManager m_Instance { get; private set; }
 public GameObject[] P_ParticlePrefabs;
 
 // Use this for initialization
 void Awake () {
  m_Instance = this;
 }
 
 // Use this for initialization
 void Start () {
  
 }

 
 // Update is called once per frame
 void Update () {
  
 }
 
 
 /// <summary>
 /// type indexes P_ParticlePrefabs directly; an out-of-range value throws.
 /// </summary>
 public void AddFx(Vector3 location, int type)
 {
  GameObject pGOB;
  pGOB =  Instantiate(P_ParticlePrefabs[type] , location, Quaternion.identity) as GameObject;
  // Parented here so spawned effects gather under the manager.
  pGOB.transform.parent = transform;
  pGOB.name = "P_Particle "+type;
 }
}
