// The ZenMode prefabs: the tile, the characters, the ten enemies, the five powers and the coin. Pieces
// standing on one tile overlap (player box 0.5 x 1 x 0.5, the others 0.5 cubes); pieces on
// neighbouring tiles, 0.75 apart, do not.
using UnityEngine;
using B = Build;

public static partial class ZenScene {
	/// <summary>
	/// Every collider in these prefabs comes from here, so all are triggers: pieces report overlaps
	/// through trigger events and never push one another.
	/// </summary>
	static BoxCollider Box(GameObject g, Vector3 size) {
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.isTrigger = true;
		c.size = size;
		return c;
	}
	/// <summary>
	/// The half-unit cube shared by the spike, the enemies and their ice blocks, the bomb blast,
	/// the enemy shots, the powers and the coin.
	/// </summary>
	static BoxCollider Box(GameObject g) { return Box(g, Vector3.one * 0.5f); }

	/// <summary>
	/// Every death, blast, burst and spark effect is built here as a prefab with a ParticleSystem
	/// and a MeshRenderer under the given name.
	/// </summary>
	static GameObject Particle(string name) {
		GameObject p = B.Prefab(name);
		p.AddComponent<ParticleSystem>();
		p.AddComponent<MeshRenderer>();
		return p;
	}
	/// <summary>
	/// Objects made here start inactive, so trees, spike, halo, shield, rocket, enemy ice and bomb
	/// light stay off until something calls SetActive(true) on them.
	/// </summary>
	static GameObject Hidden(string name, Transform parent, Vector3 localPosition) {
		GameObject g = B.Go(name, parent, localPosition);
		g.SetActive(false);
		return g;
	}

	// A tile: child 0 the top, child 1 the body that sinks when pressed and holds what stands on it,
	// then the two trees and the spike.
	static GameObject CubePrefab() {
		GameObject p = B.Prefab("Cube");
		p.tag = "CUBE";
		Cube_Zen cube = p.AddComponent<Cube_Zen>();
		B.Tween<TweenPosition>(p, 1, null, null);
		// Creation order fixes the child indices named above: Top is made first and Body second,
		// so adding a child before them would shift both.
		B.Go("Top", p.transform).AddComponent<MeshRenderer>();
		B.Go("Body", p.transform).AddComponent<MeshRenderer>();
		// Both arrays hold eight materials at matching indices, Tile0 to Tile7 and TilePressed0 to
		// TilePressed7, so one index picks a normal look and its pressed twin.
		cube.defaultCubeMaterialSelection = new Material[8];
		cube.pressedCubeMaterialSelection = new Material[8];
		for (int i = 0; i < 8; i++) {
			cube.defaultCubeMaterialSelection[i] = B.Mat("Tile" + i);
			cube.pressedCubeMaterialSelection[i] = B.Mat("TilePressed" + i);
		}
		// Both trees share one spot 0.8 above the tile's origin; the spike sits lower at 0.5.
		cube.TreeObject1 = Hidden("Tree1", p.transform, new Vector3(0, 0.8f, 0));
		cube.TreeObject2 = Hidden("Tree2", p.transform, new Vector3(0, 0.8f, 0));
		cube.spikeObject = Hidden("Spike", p.transform, new Vector3(0, 0.5f, 0));
		// The SPIKE tag and trigger box set the spike apart from the tile, with Spike_Zen holding
		// the SpikeBreak particle prefab.
		cube.spikeObject.tag = "SPIKE";
		Box(cube.spikeObject);
		cube.spikeObject.AddComponent<Spike_Zen>().deadParticlesPrefab = Particle("SpikeBreak");
		return p;
	}

	static GameObject CharacterPrefab(string name) {
		GameObject p = B.Prefab(name);
		p.tag = "Player";
		Box(p, new Vector3(0.5f, 1, 0.5f));
		B.Audio(p);
		B.Anim(p, "EyeBlink", "Ideal", "Drop", "Jump", "Death");
		Player_Zen pl = p.AddComponent<Player_Zen>();
		// The 0.6 offset matches the yDifference given to every enemy and power below.
		pl.yPlayerDifference = 0.6f;
		pl.movingSpeed = 1;
		pl.animSpeed = 1;
		// Assets are found by the character's name: for a name N, material N, texture N and
		// texture NZombie.
		pl.CharacterMaterial = B.Mat(name);
		pl.normalTexture = B.Tex(name);
		pl.zombieTexture = B.Tex(name + "Zombie");
		pl.haloObject = Hidden("Halo", p.transform, new Vector3(0, 0.8f, 0));
		pl.shieldObject = Hidden("Shield", p.transform, Vector3.zero);
		pl.rocketObject = Hidden("Rocket", p.transform, Vector3.zero);
		pl.DeadPartice = Particle("PlayerDead");
		pl.IceCubePrefab = B.Prefab("PlayerIceCube");
		pl.FreezeBlastParticlePrefab = Particle("FreezeBlast");
		pl.TeleportParticlePrefab = Particle("Teleport");
		pl.JumpSound = B.Clip("Jump");
		pl.EnemyTouchSound = B.Clip("EnemyTouch");
		pl.DeadSound = B.Clip("Dead");
		pl.PlayerOutSound = B.Clip("PlayerOut");
		pl.freezeSound = B.Clip("Freeze");
		pl.zeekSound = B.Clip("Zeek");
		pl.coinCollectionSound = B.Clip("Coin");
		pl.shieldSound = B.Clip("ShieldOn");
		pl.seedSound = B.Clip("Seed");
		pl.frostBlastSound = B.Clip("FrostBlast");
		pl.rocketLaunchSound = B.Clip("RocketLaunch");
		pl.teleportSound = B.Clip("TeleportOn");
		pl.watchSound = B.Clip("WatchOn");
		return p;
	}

	// The ten enemies, in the generator's order; each carries the tag Player_Zen reacts to.
	static GameObject[] EnemyPrefabs() {
		return new[] {
			Enemy<Blobster_Zen>("BLOBSTER"), Enemy<Fruza_Zen>("FRUZA"), Enemy<Slicer_Zen>("SLICER"), Enemy<Bob_Zen>("BOB"),
			Enemy<Selubus_Zen>("SELUBUS"), Enemy<Zeek_Zen>("ZEEK"), Enemy<Froster_Zen>("FROSTER"), Enemy<Bomb_Zen>("BOMB"),
			Enemy<Buster_Zen>("BUSTER"), Enemy<Ergan_Zen>("ERGAN"),
		};
	}
	static GameObject Enemy<T>(string tag) where T : MonoBehaviour {
		// Names come from the type: Blobster_Zen gives prefab Blobster_Zen, particles
		// Blobster_ZenDead and clip Blobster_ZenJump.
		string name = typeof(T).Name;
		GameObject p = B.Prefab(name);
		p.tag = tag;
		Box(p);
		B.Audio(p);
		// Selubus plays its clips on its first child.
		GameObject body = B.Go("Body", p.transform);
		// Body is created for every enemy type; the other nine keep their Animation on the root
		// and leave Body without clips.
		B.Anim(typeof(T) == typeof(Selubus_Zen) ? body : p, "Jump", "Drop", "Fire", "Inflation", "EyeBlink");
		// The block of ice shown while frozen: touching it breaks the enemy.
		GameObject ice = Hidden("IceCube", p.transform, Vector3.zero);
		ice.tag = "ICECUBEENEMY";
		Box(ice);
		// Because e is dynamic, each field below is bound by name at run time: a field missing on
		// T throws on its line instead of failing to compile, so each per-type block must stay
		// behind its type check.
		dynamic e = p.AddComponent<T>();
		e.deadParticlesPrefab = Particle(name + "Dead");
		e.yDifference = 0.6f;
		e.IceCube = ice;
		// Bob alone gets MoaningSound and never a JumpSound; the other nine get their name plus
		// Jump.
		if (typeof(T) == typeof(Bob_Zen)) e.MoaningSound = B.Clip("Moaning"); else e.JumpSound = B.Clip(name + "Jump");
		if (typeof(T) == typeof(Bomb_Zen)) {
			e.bombTickingSound = B.Clip("BombTicking");
			e.BlastSound = B.Clip("Blast");
			e.lightParticlePrefab = Hidden("Light", p.transform, new Vector3(0, 0.5f, 0));
			GameObject blast = Particle("BombBlast");
			// The blast carries its own tag and trigger box so its area is detected separately
			// from the bomb itself.
			blast.tag = "BOMBPARTICLE";
			Box(blast);
			e.BlasParticlePrefab = blast;
		}
		if (typeof(T) == typeof(Ergan_Zen)) e.FallSound = B.Clip("ErganFall");
		if (typeof(T) == typeof(Froster_Zen)) {
			e.iceCubeFireSound = B.Clip("FrosterFire");
			GameObject shot = B.Prefab("FrosterIceCube");
			Box(shot);
			shot.AddComponent<IceCubeFroster_Zen>();
			e.IceCubePrefab = shot;
		}
		if (typeof(T) == typeof(Selubus_Zen)) {
			e.FireSound = B.Clip("SelubusFire");
			// The fire ball's spawn point is an active child 0.3 above the enemy's origin.
			e.fireBallPlace = B.Go("FireBallPlace", p.transform, new Vector3(0, 0.3f, 0));
			GameObject ball = B.Prefab("FireBall");
			ball.tag = "FIREBALL";
			Box(ball);
			ball.AddComponent<SelubusFireBall_Zen>();
			e.FireBallPrefab = ball;
		}
		if (typeof(T) == typeof(Zeek_Zen)) e.ElectricSparkPrefab = Particle("ElectricSpark");
		return p;
	}

	// The five powers, in the generator's order, each tagged for Player_Zen.
	static GameObject[] PowerPrefabs() {
		// Tags are the upper-cased names, for example FreezeBlast becomes FREEZEBLAST; the array
		// keeps the input order, so index 0 is Shield and 4 is Rocket.
		return System.Array.ConvertAll(new[] { "Shield", "Watch", "FreezeBlast", "Teleport", "Rocket" }, name => {
			GameObject p = B.Prefab(name);
			p.tag = name.ToUpper();
			Box(p);
			p.AddComponent<PowerCommon>().yDifference = 0.6f;
			B.Tween<TweenPosition>(p, 1, null, null);
			return p;
		});
	}

	static GameObject CoinPrefab() {
		GameObject p = B.Prefab("Coin");
		p.tag = "COIN";
		Box(p);
		p.AddComponent<MeshRenderer>();
		Coin_Zen coin = p.AddComponent<Coin_Zen>();
		coin.shadowPrefab = B.Prefab("CoinShadow");
		coin.coinParticlePrefab = Particle("CoinCollected");
		return p;
	}
}
