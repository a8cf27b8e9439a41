/*
 * Controls a particle shot that lives for two seconds after each enable and can be frozen by an
 * object tagged "timestop". OnParticleTrigger pauses the particle system when particles enter that
 * object's collider. Update then counts up from the stopper's actiontime to its stoptime and plays
 * the system again.
 */
using System.Collections.Generic;
using UnityEngine;

public class shotScr : MonoBehaviour
{
    //停
    private float colliderTimer;
    public bool timestopbool = false; //stopが掛けられているか
    public float pow =1;
    float timestoptime;//停止してから活動を再開するまでの時間をはかる
    float stoptime;
    ParticleSystem ps;
    List<ParticleSystem.Particle> enter = new List<ParticleSystem.Particle>();//停->名前付けがよくわからず
    private void OnEnable()
    {
        ps = GetComponent<ParticleSystem>();
        // The destroy is scheduled regardless of any pause, so a freeze can't extend the shot's
        // two-second life.
        Destroy(gameObject, 2f);
    }
    // Use this for initialization
    void Start () {
        timestopbool = false;
        timestoptime = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (timestopbool)
        {
            
            timestoptime += Time.deltaTime;

            // Counting starts at actiontime, so the pause lasts stoptime minus actiontime: with
            // actiontime 0.5 and stoptime 3, play resumes after about 2.5 seconds.
            if (timestoptime > stoptime)
            {
                timestopbool = false;
                gameObject.GetComponent<ParticleSystem>().Play();
            }
        }
	}

    public void timestop() {//停
        gameObject.GetComponent<ParticleSystem>().Pause();
        timestopbool = true;
        timestoptime = 0;
    }
    private void OnParticleTrigger()
    {
        GameObject timestopobj = GameObject.FindGameObjectWithTag("timestop");
        if (timestopobj == null)
        {
            return;
        }
        // Registers the stopper's collider in trigger slot 1, so Enter events are reported against
        // it.
        ps.trigger.SetCollider(1, timestopobj.GetComponent<Collider>());

        stoptime = timestopobj.GetComponent<timestop>().stoptime;
        // particles
        int numEnter = ps.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, enter);
        for (int i = 0; i < numEnter; i++)
        {   
            
            ParticleSystem.Particle p = enter[i];
            this.timestop();

            enter[i] = p; 
        }
        // Set after timestop(), which resets timestoptime to 0, so the pause keeps the actiontime offset.
        timestoptime = timestopobj.GetComponent<timestop>().actiontime;
    }
}
