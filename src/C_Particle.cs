/*
 * Animates a single effect sprite. Init picks a start rotation, spin rate, velocity, size and
 * growth rate from m_Type, and Update applies them every frame, fades the tint alpha over the last
 * second of life, and destroys the object once m_Life drops below zero. Types 0 and 9 act as score
 * pickups: in their last four seconds they home in on "P_ScoreBar", and on arrival they call
 * C_Player.AddScore and spawn a type 3 effect through C_ParticleManager. Start calls Init, so
 * m_Life must already hold the lifetime in seconds when Start runs.
 */
using UnityEngine;

public class C_Particle : MonoBehaviour
{
 public float m_Life;
 public float m_LifeMax;
 public Vector3 m_Vel;
 public float m_Rot;
 public float m_RotPlus;
 public float m_Sizer;
 public float m_Size;
 public Color m_Color;
 public int m_Type;

 
 // Use this for initialization
 void Start () 
 {
  Init();
 }
 
 public void Init()
 {
  // m_LifeMax keeps the starting lifetime, and type 2 uses m_LifeMax - m_Life for its texture
  // scale. Type 8 lowers m_Life after this copy, so for that type m_LifeMax sits above the real
  // starting life.
  m_LifeMax=m_Life;
  m_Rot = Random.Range(0,360);
  m_Color= new Color(1,1,1,1);
  if(m_Type==0)
  {
   m_RotPlus=Random.Range(100,200);
   if(Random.value>0.5)
   {
    m_RotPlus *=-1;
   }
   // Each component falls between 0.1 and 1.8, and the random sign flips below let the drift head
   // into any diagonal quadrant.
   m_Vel = new Vector3(Random.Range(0.1f,1.8f),Random.Range(0.1f,1.8f),0);
   if(Random.value>0.5)
   {
    m_Vel.x *=-1;
   }
   if(Random.value>0.5)
   {
    m_Vel.y *=-1;
   }
   m_Size=Random.Range(0.5f,1.0f);
   m_Sizer=-0.1f;
  }else if(m_Type==1)
  {
   m_Rot = 180;
   m_RotPlus=0;
   m_Vel = Vector3.zero;
   m_Size=0.1f;
   // Update takes 10 per second off m_Sizer while it is positive, so growth slows down and stops.
   // For example, a rate of 6 reaches 0 after 0.6 s, and the size grows from 0.1 to about 1.9.
   m_Sizer=Random.Range(5f, 8f);
  }else if (m_Type==2)
  {
   m_Rot=0;
   m_RotPlus=0;
   m_Vel=Vector3.zero;
   m_Size=8;
   // Update overwrites this type's localScale with (1, 9, 1), so m_Size has no visible effect
   // here.
   m_Sizer=-5;
  }
  else if (m_Type==3)
  {
   m_RotPlus=Random.Range(100,200);
   m_Vel = Vector3.zero;
   m_Size=0.1f;

   m_Sizer=Random.Range(5f, 8f);
  }
  else if (m_Type==4)
  {
   m_Rot = Random.Range(0,2);
   m_Rot = 1;
   m_Rot *= 30;
   m_RotPlus=Random.Range(100,200);
   m_RotPlus=0;
   m_Vel = Vector3.zero;
   
   m_Size= Random.Range(0.05f,0.1f);
   m_Sizer=Random.Range(2f, 4f);
  }
  else if (m_Type==5)
  {

   // VECTOR TO NOTE BEING PLACED
   GameObject pGob;
   pGob = GameObject.Find("P_NotePlacer").gameObject;
   Vector3 vDest;
   vDest = pGob.transform.position;
   vDest.z =transform.position.z;
   Vector3 vDiff;
   vDiff = vDest - transform.position;
   // Atan2 gives radians, and these are converted to degrees for the z euler angle, which turns
   // the sprite's x axis toward P_NotePlacer.
   m_Rot = Mathf.Atan2(vDiff.y, vDiff.x);
   m_Rot*=Mathf.Rad2Deg;

   m_RotPlus=0;
   m_Vel = Vector3.zero;
   
   m_Size= vDiff.magnitude * 2.0f;
   // The length falls by 30 per second, and Update clamps it at 0. At a distance of 3 the size
   // starts at 6 and reaches zero after 0.2 s.
   m_Sizer= -30.0f;
  }
  else if (m_Type==6)
  {
   m_Rot = 180;
   m_RotPlus=0;
   m_Vel = Vector3.zero;
   m_Size=2;
   m_Sizer=Random.Range(-5f, -8f);
   m_Sizer=0;
  }

  // A separate if chain starts here. The type values don't overlap, so each type still takes just
  // one setup branch.
  if(m_Type==7)
  {
   m_RotPlus=Random.Range(100,200);
   if(Random.value>0.5)
   {
    m_RotPlus *=-1;
   }
   // This matches type 0 except that only x gets a random sign, so y velocity stays positive and
   // the particle drifts upward.
   m_Vel = new Vector3(Random.Range(0.1f,1.8f),Random.Range(0.1f,1.8f),0);
   if(Random.value>0.5)
   {
    m_Vel.x *=-1;
   }
   m_Size=Random.Range(0.5f,1.0f);
   m_Sizer=-0.1f;
  }
  else if (m_Type==8)
  {
   m_RotPlus=0;
   m_Vel = Vector3.zero;
   // Up to half a second is cut from the lifetime so that several type 8 particles don't all end
   // together.
   m_Life-= Random.Range(0.0f, 0.5f);
   m_Size=0;
   m_Sizer=Random.Range(5f, 8f);
  }

  if(m_Type==9)
  {
   m_RotPlus=Random.Range(100,200);
   if(Random.value>0.5)
   {
    m_RotPlus *=-1;
   }
   m_Vel = new Vector3(Random.Range(0.1f,1.8f),Random.Range(0.1f,1.8f),0);
   if(Random.value>0.5)
   {
    m_Vel.x *=-1;
   }
   if(Random.value>0.5)
   {
    m_Vel.y *=-1;
   }
   m_Size=Random.Range(0.5f,1.0f);
   m_Sizer=-0.1f;
  }
  else if (m_Type>=10&&m_Type<20)
  {
   m_Rot = 180;
   m_RotPlus=0;
   m_Vel = Vector3.zero;
   m_Size=0.1f;
   m_Sizer=5;
  }
  else if (m_Type==20)
  {
   m_Rot=180;
   m_RotPlus=Random.Range(100,200);
   m_Vel = Vector3.zero;
   m_Size=0.1f;


   m_Sizer=Random.Range(5f, 8f);
  }
  else if (m_Type==21)
  {
   m_Rot = Random.Range(0,360);
   // Random.Range with int arguments excludes the maximum, so the spin rate runs from -50 to 49
   // degrees per second.
   m_RotPlus=Random.Range(-50, 50);
   m_Vel = Vector3.zero;
   
   m_Size= Random.Range(0.05f,0.1f);
   m_Sizer=Random.Range(1f, 3f);
  }

 }

 
 // Update is called once per frame
 void Update () 
 {
  // The order is spin, move, resize, then the type-specific changes, fading, and finally the life
  // decrement and destroy check.
  m_Rot += m_RotPlus * Time.deltaTime;
  transform.eulerAngles = new Vector3(0, 0, m_Rot);
  transform.position += m_Vel * Time.deltaTime;
  
  m_Size+=m_Sizer*Time.deltaTime;

  transform.localScale = new Vector3(m_Size, m_Size, 1);


  // SPECIAL TYPES
  if(m_Type==0)
  {
   // During the last 4 seconds, the velocity is re-aimed at the score bar every frame at 20 units
   // per second. Once within 0.2 units, setting m_Life to 0 lets the decrement below push it
   // negative, which destroys the particle in the same frame. AddScore caps the 20 to 10.
   if(m_Life<4)
   {
    GameObject pGob;
    pGob = GameObject.Find("P_ScoreBar");
    Vector3 vDiff;
    vDiff = pGob.transform.position - transform.position;
    if(vDiff.magnitude<0.2f)
    {
     m_Life = 0;
     C_Player.m_Instance.AddScore(20);
     C_ParticleManager.m_Instance.AddFx(pGob.transform.position, 3);

    }

    vDiff= vDiff.normalized;
    m_Vel = vDiff * 20.0f;

   }
  }
  if(m_Type==9)
  {
   if(m_Life<4)
   {
    GameObject pGob;
    pGob = GameObject.Find("P_ScoreBar");
    Vector3 vDiff;
    vDiff = pGob.transform.position - transform.position;
    if(vDiff.magnitude<0.2f)
    {

     m_Life = 0;
     C_Player.m_Instance.AddScore(20);
     C_ParticleManager.m_Instance.AddFx(pGob.transform.position, 3);
     
    }

    vDiff= vDiff.normalized;
    m_Vel = vDiff * 20.0f;
    
   }
  }else if(m_Type==1)
  {
   if(m_Size>0.1f && m_Sizer>0)
   {
    m_Sizer-=10*Time.deltaTime;
   }
  }else if(m_Type==2)
  {
   if(m_Size>0.1f && m_Sizer>0)
   {
    m_Sizer-=10*Time.deltaTime;
   }
   transform.localScale = new Vector3(1, 9, 1);
   // The texture offset and scale change as life runs down, which scrolls and stretches the
   // texture.
   renderer.material.SetTextureOffset("_MainTex", new Vector2(m_Life, m_Life)); 
   renderer.material.SetTextureScale("_MainTex", new Vector2(0, m_LifeMax - m_Life));
  }
  else if(m_Type==3)
  {
   if(m_Size>0.1f && m_Sizer>0)
   {
    m_Sizer-=10*Time.deltaTime;
   }
  }
  else if(m_Type==4)
  {
  }
  else if(m_Type==5)
  {

   if(m_Size<0.0f)
   {
    m_Size = 0;
   }
   transform.localScale = new Vector3(m_Size, 0.05f, 1);
  }
  else if(m_Type==6)
  {
  }
  else if(m_Type==8)
  {
   if(m_Size>0.1f && m_Sizer>0)
   {
    m_Sizer-=10*Time.deltaTime;
   }
  }
  else if(m_Type>=10&&m_Type<20)
  {
   if(m_Size>0.1f && m_Sizer>0)
   {
    m_Sizer-=10*Time.deltaTime;
   }
  }
  else if(m_Type==20)
  {
   if(m_Size>0.1f && m_Sizer>0)
   {
    m_Sizer-=10*Time.deltaTime;
   }
  }
  else if(m_Type==21)
  {

  }

  // Alpha equals the remaining life during the final second, so 0.25 s left gives an alpha of
  // 0.25.
  if(m_Life<1)
  {
   m_Color= new Color(1,1,1,m_Life);
  }
  renderer.material.SetColor("_TintColor",m_Color);

  
  m_Life-=1*Time.deltaTime;
  
  
  if(m_Life<0)
  {
   Destroy(transform.gameObject);
  }
  
 }
}
