// The level scenes' prefabs: the cube, the characters, the ten enemies, the coin and their parts, with
// the children, clips, colliders and tags their scripts look up.
using System.Reflection;
using UnityEngine;
using B = Build;

public static partial class LevelScene {
	// Trigger bounds of the characters, enemies, coins and shots: narrower than the distance between
	// neighbouring cubes, tall enough to meet on a pressed cube.
	static readonly Vector3 Size = new Vector3(0.6f, 1, 0.6f);
	const float StandHeight = 0.9f;

	// Each enemy kind with the clips it plays.
	static readonly string[][] EnemyClips = {
		new[] { "Blobster", "Jump" }, new[] { "Ergan", "Drop", "Jump" }, new[] { "Buster", "Drop" }, new[] { "Zeek", "Drop", "Jump" },
		new[] { "Bomb", "Fire", "Inflation" }, new[] { "Froster", "Drop", "Fire" }, new[] { "Fruza", "Jump" }, new[] { "Slicer", "Jump" },
		new[] { "Bob", "EyeBlink", "Jump" }, new[] { "Selubus", "Drop", "Jump" },
	};

	static GameObject Particle(string name) {
		GameObject g = B.Prefab(name);
		g.AddComponent<ParticleSystem>();
		g.AddComponent<MeshRenderer>();
		return g;
	}
	// A trigger object: a prefab with a collider, a renderer and a tag.
	static GameObject Solid(string name, string tag) {
		GameObject g = B.Prefab(name);
		g.AddComponent<MeshRenderer>();
		g.tag = tag;
		g.AddComponent<BoxCollider>().size = Size;
		return g;
	}
	static void Set(Component c, string field, object value) {
		FieldInfo f = c.GetType().GetField(field);
		if (f != null) f.SetValue(c, value);
	}

	// A board cube: child 0 the base, child 1 the top that sinks when pressed; it drops in, falls or zooms by its TweenPosition.
	static GameObject CubePrefab() {
		GameObject g = B.Prefab("Cube");
		g.tag = "CUBE";
		Cube cube = g.AddComponent<Cube>();
		B.Go("Base", g.transform).AddComponent<MeshRenderer>();
		B.Go("Top", g.transform).AddComponent<MeshRenderer>();
		cube._tweenPosition = B.Tween<TweenPosition>(g, 0.4f, cube, "tweenOver");
		cube._tweenScale = B.Tween<TweenScale>(g, 0.4f, null, null);
		TweenRotation spin = B.Tween<TweenRotation>(g, 2, null, null);
		spin.from = new Vector3(0, 45, 0);
		spin.to = new Vector3(0, 405, 0);
		g.AddComponent<ShakeEffect>().enabled = false;
		B.Audio(g);
		cube.CubeAnimationOverSound = B.Clip("CubePlaced");
		cube.defaultCubeMaterialSelection = System.Array.ConvertAll(B.Worlds, w => B.Mat(w + "Cube"));
		cube.pressedCubeMaterialSelection = System.Array.ConvertAll(B.Worlds, w => B.Mat(w + "CubePressed"));
		return g;
	}

	static GameObject CharacterPrefab(string name) {
		GameObject g = B.Prefab(name);
		Player p = g.AddComponent<Player>();
		B.Anim(g, "Death", "Drop", "Jump", "EyeBlink", "Ideal");
		g.AddComponent<BoxCollider>().size = Size;
		B.Audio(g);
		g.AddComponent<ShakeEffect>().enabled = false;
		B.Go("Shield", g.transform);
		B.Go("Rocket", g.transform);
		p.haloObject = B.Go("Halo", g.transform);
		p.haloObject.SetActive(false);
		p.CharacterMaterial = B.Mat(name);
		p.normalTexture = B.Tex(name);
		p.zombieTexture = B.Tex(name + "Zombie");
		p.painColor = new Color32(255, 90, 90, 255);
		p.zombieColor = new Color32(120, 200, 120, 255);
		p.IceCubePrefab = B.Prefab("PlayerIceCube");
		p.IceCubePrefab.AddComponent<IceCubePlayer>().iceCubeParticlePrefab = Particle("IceCubeParticle");
		p.zapRemoveParticlePrefab = Particle("ZapRemoveParticle");
		p.DeadPartice = Particle("DeadParticle");
		p.TeleportParticlePrefab = Particle("TeleportParticle");
		p.FreezeBlastParticlePrefab = Particle("FreezeBlastParticle");
		p.GrassPrefab = B.Prefab("Grass");
		Grass grass = p.GrassPrefab.AddComponent<Grass>();
		grass._tweenPosition = B.Tween<TweenScale>(p.GrassPrefab, 0.5f, grass, "TweenOver");
		foreach (string clip in new[] { "JumpSound", "EnemyTouchSound", "DeadSound", "PlayerOutSound", "freezeSound", "zeekSound", "coinCollectionSound",
				"shieldSound", "seedSound", "frostBlastSound", "rocketLaunchSound", "teleportSound", "watchSound" })
			Set(p, clip, B.Clip(clip));
		p.yPlayerDifference = StandHeight;
		p.movingSpeed = 1;
		p.animSpeed = 1;
		return g;
	}

	// An enemy, named as Enemy_Generator's cases expect; its frozen ice cube is a child tagged ICECUBEENEMY.
	static GameObject EnemyPrefab(string name) {
		string[] clips = System.Array.Find(EnemyClips, e => e[0] == name);
		GameObject g = B.Prefab(name);
		Component e = g.AddComponent(typeof(Cube).Assembly.GetType(name));
		// Selubus plays its clips on its child 0.
		B.Anim(name == "Selubus" ? B.Go("Body", g.transform) : g, clips[1..]);
		g.AddComponent<BoxCollider>().size = Size;
		B.Audio(g);
		GameObject ice = B.Go("IceCube", g.transform);
		ice.tag = "ICECUBEENEMY";
		ice.AddComponent<BoxCollider>().size = Size;
		ice.SetActive(false);
		Set(e, "IceCube", ice);
		Set(e, "shadowPrefab", B.Prefab("Shadow"));
		Set(e, "deadParticlesPrefab", Particle(name + "DeadParticle"));
		Set(e, "yDifference", StandHeight);
		Set(e, "JumpSound", B.Clip(name + "Jump"));
		switch (name) {
			case "Ergan": ((Ergan)e).LandSound = B.Clip("ErganLand"); break;
			// Buster squashes whoever it falls on, so it carries its tag from the start.
			case "Buster": g.tag = "BUSTER"; break;
			case "Zeek": ((Zeek)e).ElectricSparkPrefab = Particle("ElectricSpark"); break;
			case "Bomb":
				Bomb bomb = (Bomb)e;
				bomb.bombTickingSound = B.Clip("BombTicking");
				bomb.BlastSound = B.Clip("Blast");
				bomb.BlasParticlePrefab = Solid("BlastParticle", "BOMBPARTICLE");
				bomb.BombDeadPrefab = Particle("BombDead");
				bomb.bombParticleMaterial = B.Mat("BombParticle");
				bomb.lightParticlePrefab = B.Go("Light", g.transform);
				bomb.lightParticlePrefab.SetActive(false);
				break;
			case "Froster":
				Froster froster = (Froster)e;
				froster.iceCubeFireSound = B.Clip("IceCubeFire");
				froster.IceCubePrefab = Solid("IceCubeFroster", "Untagged");
				froster.IceCubePrefab.AddComponent<IceCubeFroster>();
				break;
			case "Bob":
				g.tag = "BOB";
				((Bob)e).IntialParticlePrefab = Particle("BobRise");
				((Bob)e).moaningSound = B.Clip("BobMoan");
				break;
			case "Selubus":
				Selubus selubus = (Selubus)e;
				selubus.FireSound = B.Clip("SelubusFire");
				selubus.fireBallPlace = B.Go("FireBallPlace", g.transform, new Vector3(0, 0.5f, 0));
				selubus.FireBallPrefab = Solid("SelubusFireBall", "FIREBALL");
				selubus.FireBallPrefab.AddComponent<SelubusFireBall>();
				break;
		}
		return g;
	}

	static GameObject CoinPrefab() {
		GameObject g = Solid("Coin", "COIN");
		g.AddComponent<Coin>();
		g.GetComponent<Coin>().shadowPrefab = B.Prefab("CoinShadow");
		g.GetComponent<Coin>().coinParticlePrefab = Particle("CoinParticle");
		return g;
	}
}
