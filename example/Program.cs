/*
 * Runs the loader scene, prints the scene, the coin balance and the playing music clip, then
 * quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

LoaderScene.Start();
AudioSource music = SoundManager.SharedSoundManager.musicSource;
Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
Console.WriteLine("Coins: " + GameEconomyManager.SharedGameEconomyManager.GetCurrentCoinBalance());
Console.WriteLine("Music: " + (music.isPlaying ? music.clip.name : "none"));
UnityHost.Quit();
