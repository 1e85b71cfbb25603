/*
 * Runs an invaders round: a grid of enemies steps sideways on one timer while a random survivor
 * fires on another. When any enemy is past an edge at a step, the grid reverses, falls a row and
 * steps faster. GameInit destroys any earlier enemies, rebuilds the grid and revives the player.
 * EnemyDeath removes each destroyed enemy and ends the round as a win once none remain, while a
 * fall below y -200 ends it as a loss. Update does nothing while CountDownController.COUNTDOWN is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using em;

public class GameManager_Invasions : GameManager
{
    [SerializeField] private Invaders_Enemy[] prefab_Enemies;

    [SerializeField] private int enemyNumX = 20;
    [SerializeField] private int enemyNumY = 10;
    [SerializeField] private int enemySize = 30;

    /// <summary>
    /// Compared as exact strings in Update, so only "Left" and "Right" are recognised.
    /// </summary>
    [HideInInspector] public string enemyDirection = "Left";

    private List<Invaders_Enemy> enemies = new List<Invaders_Enemy>();

    [SerializeField] private EndingPanelController endingPanel;
    [HideInInspector] public bool isGameOver;

    /// <summary>
    /// GameInit sets this to 5, so the first shot comes after 5 s; after each shot it becomes 2 s.
    /// </summary>
    private float shootingTimerTotal = 10f;
    [SerializeField] private RectTransform enemiesTrans;
    private float shootingTimer = 0f;
    private float movingTimer = 0f;
    private float movingTimerTotal = 0.4f;

    [HideInInspector] public bool startSpecialTimer = true;

    private void Update()
    {
        if (CountDownController.COUNTDOWN) return;

        // Runs before the game-over check, so specialValue keeps growing after the round ends.
        if (startSpecialTimer) specialValue += Time.deltaTime;

        if (isGameOver) return;

        //Shooting
        if (shootingTimer > shootingTimerTotal)
        {
            shootingTimer = 0f;
            shootingTimerTotal = 2f;

            if(enemies.Count > 0) enemies[Random.Range(0, enemies.Count)].ShootBullet();
        }
        else
        {
            shootingTimer += Time.deltaTime;
        }

        //Moving
        if(movingTimer > movingTimerTotal)
        {
            movingTimer = 0f;

            bool checkTurnAround = false;

            foreach (Invaders_Enemy enemy in enemies)
            {
                // The edge test uses positions from before this step, and every enemy still moves,
                // so the turnaround comes one step after crossing ±350.
                if(enemyDirection == "Left" && enemy.rectTrans.anchoredPosition.x < -350f)
                {
                    checkTurnAround = true;
                }
                else if(enemyDirection == "Right" && enemy.rectTrans.anchoredPosition.x > 350f)
                {
                    checkTurnAround = true;
                }

                enemy.Move();
            }

            if (checkTurnAround)
            {
                // Not clamped: from 0.4 it goes 0.32, 0.24, 0.16, 0.08, then reaches zero or below
                // after the fifth turnaround.
                movingTimerTotal -= 0.08f;

                if (enemyDirection == "Left") enemyDirection = "Right";
                else enemyDirection = "Left";

                foreach (Invaders_Enemy enemy in enemies)
                {
                    enemy.Fall();
                    if(enemy.rectTrans.anchoredPosition.y < -200f)
                    {
                        GameOver();
                    }
                }
            }
        }
        else
        {
            movingTimer += Time.deltaTime;
        }
    }

    public override void GameInit()
    {
        isGameOver = false;
        shootingTimerTotal = 5f;
        movingTimerTotal = 0.4f;

        if(enemies.Count > 0)
        {
            foreach(Invaders_Enemy enemy in enemies)
            {
                if(enemy != null) Destroy(enemy.gameObject);
            }
            enemies.Clear();
        }

        GenerateLevel();
        player.Revive();
    }

    private void GenerateLevel()
    {
        // Centres the columns, e.g. 20 columns of size 30 give startX = -285, so x runs from -285
        // to 285.
        float startX = -enemySize * (enemyNumX - 1) * 0.5f;
        float startY = 150f;
        for(int x=0; x<enemyNumX; x++)
        {
            for(int y=0; y<enemyNumY; y++)
            {
                // Row y uses prefab_Enemies[y], so the array needs at least enemyNumY entries.
                Invaders_Enemy current_Enemy = Instantiate(prefab_Enemies[y], enemiesTrans.transform);
                current_Enemy.name = "Enemy" + Time.time;
                current_Enemy.GetComponent<RectTransform>().anchoredPosition = new Vector2(startX + x * enemySize, startY - y * enemySize);
                enemies.Add(current_Enemy);
            }
        }
    }

    public void GameOver()
    {
        isGameOver = true;
        endingPanel.GameOver();
    }

    public void EnemyDeath(Invaders_Enemy enemy)
    {
        enemies.Remove(enemy);

        if(enemies.Count <= 0)
        {
            // Sets the win flag on the panel before GameOver so the panel sees it.
            endingPanel.isWinning = true;
            GameOver();
        }
    }

    [SerializeField] private Invaders_Player player;
}
