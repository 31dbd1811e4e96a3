#!/bin/bash
# Stands in for the SFTP side of a scan controller (what 021's SftpFileTransfer reaches with SSH.NET):
# Debian's openssh-server sshd on <address> port 22, SFTP only (internal-sftp) for the user laser,
# public-key only, chrooted to <root>, a folder laid out as the controller's file system
# (home/laser, tmp, var/db, var/log). Run as root (port 22, chroot); <root> and every folder above it
# must be root's and not writable by others (so not under /tmp).
#
#   controller-sftp.sh <address> <root> <seconds>
#
# Generates the host key and laser's RSA key pair in <root>.sshd/ (the controller announces laser's private
# key, <root>.sshd/laser_key, in its _ipgos._tcp TXT as KEY1..KEYn), then runs sshd in the foreground
# for at most <seconds>.
set -e
address=$1 root=$2 seconds=$3
state=$root.sshd
mkdir -p "$root"/home/laser "$root"/tmp "$root"/var/db "$root"/var/log "$state" /run/sshd
chown root:root "$root" && chmod 755 "$root" "$state"
id laser >/dev/null 2>&1 || useradd -M -d /home/laser -s /usr/sbin/nologin -p '*' laser
# SSH.NET 2020 reads ECDSA keys through Windows' CNG only (not under Mono) and signs RSA keys with
# ssh-rsa only, which sshd takes again below: an RSA key (PEM) for laser, an Ed25519 host key.
[ -f "$state/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$state/host_key"
[ -f "$state/laser_key" ] || ssh-keygen -q -t rsa -b 2048 -m PEM -N '' -f "$state/laser_key"
cp "$state/laser_key.pub" "$state/authorized_keys" && chmod 644 "$state/authorized_keys"
cat > "$state/sshd_config" <<CONFIG
ListenAddress $address:22
HostKey $state/host_key
PidFile $state/sshd.pid
AuthorizedKeysFile $state/authorized_keys
StrictModes no
UsePAM no
PasswordAuthentication no
KbdInteractiveAuthentication no
PubkeyAuthentication yes
PubkeyAcceptedAlgorithms +ssh-rsa
AllowUsers laser
ChrootDirectory $root
ForceCommand internal-sftp
Subsystem sftp internal-sftp
CONFIG
exec timeout "$seconds" /usr/sbin/sshd -D -e -f "$state/sshd_config"
