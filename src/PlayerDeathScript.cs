/*
 * Runs the player's death. KillPlayer plays a sound and checks for an ExtraLifeManager that still
 * offers an extra life. If there is one, it stops spawners, enemies and the player's movement and
 * Animator, and calls StartCounting on the ExtraLifeForVideoButton. Half a second later it opens
 * the manager's AnimatorControl. TakeSecondChance then resumes the player and spends the extra
 * life. ActuallyKillPlayer ends the run: death animation, stopped spawners and enemies, hidden
 * ability canvas and music, and after one second a refreshed, opened score panel. Once
 * playerIsDead is set, further KillPlayer calls do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerDeathScript : MonoBehaviour
{

    bool playerIsDead;

    void Start()
    {

    }

    void Update()
    {

    }


    public void KillPlayer()
    {
        if (!playerIsDead)
        {
            GetComponent<AudioSource>().Play();

            ExtraLifeManager extraLifeManagerClass = FindObjectOfType<ExtraLifeManager>();

            if (extraLifeManagerClass)
            {
                if (extraLifeManagerClass.extraLifeAvailable)
                {
                    FindObjectOfType<ExtraLifeForVideoButton>().StartCounting();

                    StopSpawners();
                    StopEnemies();
                    GetComponent<PlayerMovementScript>().enabled = false;
                    GetComponent<Animator>().enabled = false;

                    StartCoroutine(WaitAndShowExtraLifePanel());
                }
                else
                {
                    ActuallyKillPlayer();
                }
            }
            else
            {
                ActuallyKillPlayer();
            }
        }
    }

    IEnumerator WaitAndShowExtraLifePanel()
    {
        yield return new WaitForSeconds(0.5f);

        FindObjectOfType<ExtraLifeManager>().GetComponentInChildren<AnimatorControl>().OpenAnimation();
    }


    public void TakeSecondChance()
    {
        GetComponent<Animator>().enabled = true;
        GetComponent<PlayerMovementScript>().enabled = true;

        // Spending the extra life here sends a later KillPlayer straight to ActuallyKillPlayer.
        FindObjectOfType<ExtraLifeManager>().extraLifeAvailable = false;
        FindObjectOfType<PlayerLight>().ResetLight();
    }



    public void ActuallyKillPlayer()
    {
        // The extra-life path disabled the Animator, so it is turned back on first or the isDead
        // animation could not play.
        GetComponent<Animator>().enabled = true;

        Debug.Log("Player is dead");
        playerIsDead = true;

        StopSpawners();
        StopEnemies();

        GetComponent<Animator>().SetBool("isDead", true);

        StartCoroutine(WaitAndShowScoreScreen());

        // GameObject.Find only sees active objects, so both must be active at this point; the
        // score coroutine keeps running since it belongs to this component.
        GameObject.Find("AbilityCanvas").SetActive(false);
        GameObject.Find("_GameplayMusicPlayer").SetActive(false);

    }

    IEnumerator WaitAndShowScoreScreen()
    {
        yield return new WaitForSeconds(1f);

        //Update Score Text
        ScoreCanvas sC = GameObject.Find("ScoreCanvas").GetComponent<ScoreCanvas>();
        if (sC)
        {
            sC.RefreshAllScores();
        }



        LootButton lB = GameObject.Find("LootButton").GetComponent<LootButton>();
        if (lB)
        {
            lB.CheckLootAvailable();
        }

        GameObject.Find("ScorePanel").GetComponent<ScorePanel>().OpenPanel();
    }


    private void StopSpawners()
    {
        GameObject[] spawners = GameObject.FindGameObjectsWithTag("EnemySpawner");
        for (int i = 0; i < spawners.Length; i++)
        {
            spawners[i].GetComponent<EnemySpawner>().enabled = false;
        }
    }

    private void StopEnemies()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            // Enemies carry different movement components, so each kind is checked for before
            // being disabled, and missing ones are skipped.
            if (enemies[i].GetComponent<Animator>())
            {
                enemies[i].GetComponent<Animator>().enabled = false;
            }

            if (enemies[i].GetComponent<EnemyMovementScript>())
            {
                enemies[i].GetComponent<EnemyMovementScript>().enabled = false;
            }

            if (enemies[i].GetComponent<EnemyFlyingScript>())
            {
                enemies[i].GetComponent<EnemyFlyingScript>().enabled = false;
            }

            if (enemies[i].GetComponent<RatMovementScript>())
            {
                enemies[i].GetComponent<RatMovementScript>().enabled = false;
            }
        }
    }

}
