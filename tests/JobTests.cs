// One short test a job of ../shared/JOBS.md, through the game as the player runs it.
using System.Linq;
using AppodealAds.Unity.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class JobTests {

    [Fact]
    public void j01_start_builds_the_world_and_draws_the_welcome_menu() {
        Assert.Contains(Game.first_screen, call => call.content == "Welcome");
        Assert.Contains(Game.first_screen, call => call.content == "high 0");
        Assert.Contains(Game.first_screen, call => call.kind == "image" && call.content == "ball_1_4");
        Assert.Contains(Game.first_screen, call => call.kind == "button" && call.style.name == "21");
        Assert.True(GameObject.Find("plank").activeInHierarchy);
        Assert.NotNull(GameObject.Find("left_border"));
        Assert.NotNull(GameObject.Find("background_2"));
        Assert.True(PlayGamesPlatform.Instance.signed_in);
        Assert.True(Appodeal.banner_visible);
        Assert.Contains(Camera.main.gameObject.GetComponents<AudioSource>(), source => source.clip.name == "muz1" && source.isPlaying);
        Assert.True(Game.ball.transform.position.y > 7);
    }
}
