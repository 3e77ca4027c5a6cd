using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the objects that live across levels once; the scripts keep static singletons.</summary>
public class GameFixture
{
    public GameFixture()
    {
        Host.Build(Scenes.Persistent);
        Host.Step();
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
