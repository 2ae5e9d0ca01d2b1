/*
 * Each FootStep call plays a walking sound and emits 10 particles from the second child's system,
 * and shakes the camera only while BossTest reports outsideArena.
 */
using UnityEngine;

public class ClimaticEntrance : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        ps = transform.GetChild(1).GetComponent<ParticleSystem>();
        ui = FindObjectOfType<UIManager>();
        cs = FindObjectOfType<CameraShake>();
        bt = GetComponent<BossTest>();
    }


    public void FootStep ()
    {
        ui.bossWalking2.Play();
        ps.Emit(10);
        if (bt.outsideArena)
        {
            cs.Shake();
        }
    }

    ParticleSystem ps;
    UIManager ui;
    CameraShake cs;
    BossTest bt;

}
