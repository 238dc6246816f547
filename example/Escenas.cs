using DoozyUI;
using DynamicLight2D;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, made in code as the engine would read them from the scene files, which are not
/// written: 0 is the title screen, 1 to 18 hold the same level. Blank objects stand in for the art.
/// </summary>
public static class Escenas {

	public static void Construir(int escena){
		System.Console.WriteLine("Escena " + escena);
		if(escena == 0) {
			Sprite[] sprites = { new Sprite(), new Sprite() };
			Image btnSonido = Nuevo<Image>("BtnSonido");
			btnSonido.sprite = sprites[0];
			Nuevo<BtnsPortada>("Portada").Set("btnSonido", btnSonido).Set("spritesBtnSonido", sprites);
			Nuevo<GooglePlayServices>("GooglePlayServices");
		} else {
			Nivel();
		}
		Nuevo<AdMob_Portada>("AdMob").Set("menuRueda", Nuevo<UIElement>("MenuRueda", false)).Set("fondoNegro", Nuevo<UIElement>("FondoNegroRueda", false))
			.Set("AppId", "app-prueba").Set("intersticialID", "intersticial-prueba").Set("rewardID", "reward-prueba");
	}

	/// <summary>
	/// Start platform (tag 1) at x 0; to the right a help trigger, a colour gate, a tag 2 platform and
	/// the WinLvl trigger; to the left a "Caja", a "Rompible" and a tag 2 platform; further left the
	/// three moving "Padre" platforms; two "Precipicio" triggers below it all.
	/// </summary>
	static void Nivel(){
		Nuevo<GameManager>("GameManager").Set("musica", Nuevo<AudioSource>("Musica"));
		Color[] colores = { new Color(0, 1, 1), new Color(1, 0, 1) };

		GameObject player = Caja("Player", "1", 0, .34f, .5f, .68f, 8).gameObject;
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<TrailRenderer>();
		Animator visual = Nuevo<Animator>("Visual");
		visual.gameObject.AddComponent<SpriteRenderer>().color = colores[0];
		GameObject luz = Nuevo<DynamicLight>("Luz").gameObject;
		visual.transform.parent = luz.transform.parent = player.transform;
		player.AddComponent<PlayerController>().Set("visual", visual).Set("luz", luz).Set("colores", colores)
			.Set("tagsColores", new[] { "1", "2" }).Set("partMuerte", Nuevo<ParticleSystem>("PartMuerte")).Set("layerMask", (LayerMask)(1 << 9 | 1 << 12));

		CamaraFollow camara = Nuevo<CamaraFollow>("Main Camera").Set("objectFollow", player);
		camara.gameObject.AddComponent<Camera>();
		camara.transform.position = new Vector3(0, 0, -10);

		Caja("Plataforma", "1", 0, -.5f, 4, 1);
		Caja("Ayuda", "Ayuda", 1, 1, .4f, 2, 0, true).gameObject.AddComponent<Ayuda>().texto = "Toca a la derecha para saltar";
		Caja("CambiarColor", "CambiarColor", 2.25f, 1, .2f, 4, 0, true);
		Caja("Plataforma", "2", 5.75f, -.5f, 6.5f, 1);
		Caja("WinLvl", "WinLvl", 7, 1, 1, 2, 0, true);
		Caja("Caja", "1", -3.75f, -.5f, 2.5f, 1);
		Collider2D rompible = Caja("Rompible", "1", -6.5f, -.5f, 2, 1);
		rompible.gameObject.AddComponent<Rigidbody2D>();
		rompible.gameObject.AddComponent<Joint2D>();
		rompible.gameObject.AddComponent<PlataformaRompible>();
		Caja("Plataforma", "2", -9.75f, -.5f, 2.5f, 1);
		Caja("PadreTween", "1", -14, -.25f, 2, .5f).gameObject.AddComponent<MoveTween>().Set("pos2", new Vector3(-18, -.25f, 0));
		Caja("PadreIda", "1", -22, -.25f, 2, .5f).gameObject.AddComponent<MoveTweenIda>().Set("pos2", new Vector3(-26, -.25f, 0));
		Caja("Plataforma", "1", -26, -2.5f, 3, 1);
		Caja("PadreUnicaVez", "1", -30, -.25f, 2, .5f).gameObject.AddComponent<MoveTweenUnicaVez>().Set("pos2", new Vector3(-34, -.25f, 0));
		Caja("Precipicio", "Precipicio", -15, -6, 60, 1, 0, true);
		Caja("Precipicio", "Precipicio", -15, -16, 60, 1, 0, true);

		Nuevo<ScoreManager>("ScoreManager").Set("vidasImg", new[] { Nuevo<Image>("Vida1"), Nuevo<Image>("Vida2"), Nuevo<Image>("Vida3") });

		UIElement menuLvlComplete = Nuevo<UIElement>("MenuLvlComplete", false);
		MenuLvlComplete estrellas = menuLvlComplete.gameObject.AddComponent<MenuLvlComplete>().Set("partWinStar", new GameObject("PartWinStar"))
			.Set("estrellas", new[] { Estrella(1), Estrella(2), Estrella(3) });
		menuLvlComplete.onShow = estrellas.ActivarEstrellas;
		UIElement fondoNegro = Nuevo<UIElement>("MenuFondoNegro");
		Nuevo<MenuesController>("MenuesController").Set("menuLvlComplete", menuLvlComplete.gameObject).Set("menuLose", Nuevo<UIElement>("MenuLose", false).gameObject)
			.Set("menuPause", Nuevo<UIElement>("MenuPause", false).gameObject).Set("menuFondoNegro", fondoNegro.gameObject)
			.Set("ayudaInGame", Nuevo<UIElement>("AyudaInGame", false).gameObject).Set("ayudaGlobal", new GameObject("AyudaGlobal"))
			.Set("txtAyuda", Nuevo<TextMeshProUGUI>("TxtAyuda")).Set("fondoNegroImg", fondoNegro.gameObject.AddComponent<Image>())
			.Set("partWinLvl", Nuevo<ParticleSystem>("PartWinLvl"));
	}

	static GameObject Estrella(int numero){
		Image estrella = Nuevo<Image>("Estrella" + numero);
		estrella.color = Color.black;
		return estrella.gameObject;
	}

	static T Nuevo<T>(string nombre, bool activo = true) where T : Component, new() {
		GameObject objeto = new GameObject(nombre);
		objeto.SetActive(activo);
		return objeto.AddComponent<T>();
	}

	/// <summary>
	/// A box centred at (x, y); platforms go on layer 9 and their tag is their colour.
	/// </summary>
	static Collider2D Caja(string nombre, string tag, float x, float y, float ancho, float alto, int layer = 9, bool trigger = false){
		Collider2D caja = Nuevo<Collider2D>(nombre);
		caja.gameObject.tag = tag;
		caja.gameObject.layer = layer;
		caja.transform.position = new Vector3(x, y, 0);
		caja.size = new Vector2(ancho, alto);
		caja.isTrigger = trigger;
		return caja;
	}
}
