/// <summary>
/// Declares two one-method contracts: IMove exposes Move, IAttack exposes Attack.
/// </summary>
internal interface IMove
{
	void Move();

}
internal interface IAttack
{
	void Attack();
}
