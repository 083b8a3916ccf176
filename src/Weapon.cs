/*
 * Fires bullets in bursts, behind a cooldown that grows with the number of entries in
 * PersonController.Characters. A shoot call that passes the cooldown starts a coroutine. For each
 * of bulletOrder rounds, it waits, spawns bulletsCount bullets aimed at the target with random
 * spread, flashes the muzzle effect, plays the shot sound and ejects a shell. FixedUpdate advances
 * shootTimer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    private const float fxTime = 0.01f;
    private const float orderTime = 0.1f;
    /// <summary>
    /// Fraction of fireRate added to the cooldown for each character beyond the first.
    /// </summary>
    private const float fireRateTax = 0.25f;

    [Tooltip("Префаб для пули")]
    [SerializeField]
    private GameObject bulletPrefab = null;
    [Tooltip("Гильза для пули")]
    [SerializeField]
    private GameObject shellPrefab = null;

    [Tooltip("Визуальный эффект выстрела[находится в иерархии объекта]")]
    [SerializeField]
    private GameObject shootFX = null;
    [Tooltip("Аудио эффект выстрела")]
    [SerializeField]
    private AudioClip shootSFX = null;
    [SerializeField]
    [Tooltip("Аудио эффект заклинивания оружия")]
    public AudioClip clipSFX = null;

    [Tooltip("Точка, из которой вылетают пули[находится в иерархии объекта]")]
    [SerializeField]
    private Transform bulletSocket = null;
    [Tooltip("Точка выбрасывания гильзы[находится в иерархии объекта]")]
    [SerializeField]
    private Transform shellSocket = null;

    [SerializeField]
    [Tooltip("Время между выстрелами[чем меньше значение - тем быстрее стреляем]")]
    private float fireRate = 0.0f;
    [Tooltip("Разнос пуль")]
    [SerializeField]
    private float bulletSpread = 0.0f;
    [Tooltip("Начальная скорость пули")]
    [SerializeField]
    private float bulletSpeed = 0.0f;
    [Tooltip("Сколько урона наносит пуля")]
    [SerializeField]
    private int bulletDamage = default;
    [SerializeField]
    [Tooltip("Сколько целей поражает пуля")]
    private int bulletTargets = default;
    [Tooltip("Сколько пуль выпускает оружие за раз")]
    [SerializeField]
    private int bulletsCount = default;
    [Tooltip("Сколько пуль выпускает оружие за очередь")]
    [SerializeField]
    private int bulletOrder = 1;

    /// <summary>
    /// Starting at infinity makes the first shot ready at once.
    /// </summary>
    private float shootTimer = Mathf.Infinity;

    public void shoot()
    {
        // Aims one unit ahead of the socket along its forward axis.
        Vector3 target = bulletSocket.position + bulletSocket.forward;
        shoot(target);
    }

    public void shoot(Vector3 target)
    {
        if (isReadyToShoot())
            StartCoroutine(_order(target));

        // This runs whether or not a burst started, so calls made during the cooldown start it
        // over.
        shootTimer = 0.0f;
    }

    public bool isReadyToShoot()
    {
        float time = 0.0f;
        // With fireRate 0.5 and three characters, the extra time is 0.5 * 0.25 * 2 = 0.25, so
        // shots need 0.75 s. With one character nothing is added. An empty list lowers the wait by
        // a quarter of fireRate.
        if(PersonController.Characters != null)
             time = fireRate * (fireRateTax * (PersonController.Characters.Count - 1));

        return shootTimer >= fireRate + time;
    }

    IEnumerator _shoot()
    {
        shootFX.SetActive(true);
        yield return new WaitForSeconds(fxTime);
        shootFX.SetActive(false);
    }

    IEnumerator _order(Vector3 target)
    {
        for (int i = 0; i < bulletOrder; i++)
        {
            // The wait comes before each round, so even the first round fires orderTime after the
            // call.
            yield return new WaitForSeconds(orderTime);

            for (int j = 0; j < bulletsCount; j++)
            {
                GameObject bullet = Instantiate(bulletPrefab, bulletSocket.position, bulletSocket.rotation);
                bullet.transform.LookAt(target);

                Bullet bulletScript = bullet.GetComponent<Bullet>();
                bulletScript.init(bulletDamage, bulletTargets);

                // The spread is added to the unit forward vector without normalising, so both the
                // direction and the speed of each bullet vary.
                Vector3 direction = bullet.transform.forward;
                direction.x += UnityEngine.Random.Range(-bulletSpread, bulletSpread);
                direction.y += UnityEngine.Random.Range(-bulletSpread, bulletSpread);
                direction.z += UnityEngine.Random.Range(-bulletSpread, bulletSpread);
                Rigidbody physics = bullet.GetComponent<Rigidbody>();
                physics.velocity =  direction * bulletSpeed;
            }

            // The muzzle effect, sound and shell happen once per round, not once per bullet.
            StartCoroutine(_shoot());
            AudioController.PlaySound(shootSFX, 0f);

            GameObject shell = Instantiate(shellPrefab, shellSocket.position, shellSocket.rotation);
            Shell shellScript = shell.GetComponent<Shell>();
            float speed = UnityEngine.Random.value;
            float rotate = UnityEngine.Random.value;
            shellScript.init(speed, rotate);
        }
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so the cooldown counts physics
        // time.
        shootTimer += Time.deltaTime;
    }
}
