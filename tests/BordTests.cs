using UnityEngine;
using Xunit;

// The scripts' Instance fields, EasyTouch's event and the stand-in's scene are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BordTests
{
	[Fact]
	public void AnchorsPinToTheBottomCorners()
	{
		Scene.Clear();
		Screen.width = 800;
		Screen.height = 480;
		GameObject camera = new GameObject { tag = "MainCamera" };
		camera.transform.position = new Vector3(2, 3, -10);
		camera.AddComponent<Camera>().orthographicSize = 6;
		bord[] anchors = new bord[3];
		for (int type = 1; type <= 3; type++)
		{
			anchors[type - 1] = new GameObject().AddComponent<bord>();
			anchors[type - 1].type = type;
			anchors[type - 1].transform.position = new Vector3(1, 1, 1);
		}
		Scene.RunFrame(0.02f);
		// Half the width is orthographicSize times 800 / 480: 10 units either side of x 2.
		Assert.Equal(new Vector3(-8, -3, -2).ToString(), anchors[0].transform.position.ToString());
		Assert.Equal(new Vector3(12, -3, -2).ToString(), anchors[1].transform.position.ToString());
		Assert.Equal(new Vector3(1, 1, 1).ToString(), anchors[2].transform.position.ToString());
	}
}
