using Xunit;
[assembly: CollectionBehavior(DisableTestParallelization = true)]
public class Smoke { [Fact] public void Boots() { Player.Boot(); Assert.Equal("start", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); } }
