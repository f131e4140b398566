///
/// Damagedインターフェース.
///
///
/// 自分はダメージを受ける側.
///
internal interface IENDamaged {
	///
	/// Damagerにダメージを受けた時の処理.
	///
	///
	/// <param name="shot">Damager.</param>
	bool TryHit(DamagerBody shot);

	void BeginHitTest();

	void EndHitTest();
}

///
/// Damagerインターフェース.
///
///
/// 自分は、ダメージを与える側.
///
internal interface IENDamager {
	void BeginHitTest();
	void EndHitTest();
	void OnHit();
}

///
/// テクスチャーインターフェース.
///
internal interface ITexture {
	///
	/// テクスチャーデータ取得.
	///
	/// <returns>イメージ.</returns>
	Microsoft.Xna.Framework.Graphics.Texture2D GetTexture();
}

///
/// IWGHanged インターフェース.
///
internal interface IWGHanged {
	ECvec GetPosition();

	float GetRadius();
}

///
/// <インターフェース> 垂直同期.
///
internal interface IVSync {
  ///
  /// 垂直同期ごとに呼ばれる処理.
  ///
  void Tick();


}
