/*
 * Draws a fading trail behind the ball with the LineRenderer on its first child. update samples
 * the ball position at most once every TAIL_UPDATE_TIME of game time, drops points older than
 * POINT_LIFETIME and redraws the rest. on enables the trail and adds a point at once; off clears
 * the points and hides it.
 */
using UnityEngine;
using System.Collections.Generic;

using Assets.Code.game.core;

public class Tail
{
    private const float POINT_LIFETIME = 0.5f; //чем длиннее, тем дольше останется "призрачный" шлейф после быстрого перемещения шарика
    private const float TAIL_UPDATE_TIME = 0.025f; //чем меньше, тем чаще добавляем новую точку в шлейф
    private GameObject ball;
    private GameObject tail;
    private LineRenderer renderer;

    private List<TimePoint> vertices;
    /// <summary>
    /// -1 lets the first update pass the interval check; it advances only when a point is added.
    /// </summary>
    private float last_tail_update_time = -1;

    public Tail(GameObject ball)
    {
        this.ball = ball;
        init();
    }

    private void init()
    {
        tail = ball.transform.GetChild(0).gameObject;
        renderer = tail.GetComponent<LineRenderer>();
        renderer.sortingOrder = 9;

        vertices = new List<TimePoint>();
    }
    
    public void update(bool create_new_if_can)
    {
        if (renderer.enabled && MetaData.GAME_TIME - last_tail_update_time >= TAIL_UPDATE_TIME)
        {
            checkRemove();

            if (create_new_if_can)
            {
                Vector2 v = ball.transform.position;
                vertices.Add(new TimePoint(v, MetaData.GAME_TIME));
                last_tail_update_time = MetaData.GAME_TIME;
            }

            if (vertices.Count > 0)
            {
                renderer.SetVertexCount(vertices.Count);
                for (int n = 0; n < vertices.Count; n++)
                {
                    renderer.SetPosition(n, vertices[n].Point);
                }
            }
        }
    }

    private void checkRemove()
    {
        if (renderer.enabled)
        {
            int n;
            for (n = 0; n < vertices.Count; n++)
            {
                // Points are kept oldest first, so the leading expired ones are counted and then
                // removed. At game time 2.0 with points from 1.4, 1.6 and 1.8, only 1.4 has
                // expired, since 1.4 + 0.5 is not above 2.0.
                if (vertices[n].Time + POINT_LIFETIME > MetaData.GAME_TIME)
                {
                    break;
                }
            }

            if (n > 0)
            {
                for (int m = 0; m < n; m++)
                {
                    vertices.RemoveAt(0);
                }
            }
        }
    }

    public void on()
    {
        renderer.enabled = true;
        update(true);
    }

    public void off()
    {
        vertices.Clear();
        renderer.enabled = false;
    }
}
