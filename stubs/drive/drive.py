#!/usr/bin/env python3
"""Stand-in for the stepper drive, which these machines lack: a plain Modbus RTU slave on a
serial line (one end of a socat pty pair).

A 64K register bank is seeded from a text file of "address value [move]" lines. Function 03
reads from the bank, 06 writes into it and echoes the request; each write is printed. Three
pieces of device behaviour only:
- a manual trigger (0x2103 = 1) fills 0x4000.. with samples of the channels set in P8-00..P8-15,
  P8-18 samples each, interleaved in channel order, sets 0x1401/0x1402 and marks 0x1400 DONE;
- registers marked "move" in the seed change with time;
- writing 1 to the alarm-clear register 0x2004 zeroes the U1 alarm words.
Usage: drive.py SERIAL_DEVICE SEED_FILE
"""
import math
import os
import select
import struct
import sys
import termios
import time
import tty

bank = [0] * 0x10000
moving = {}
start = time.time()


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return bytes([crc & 0xFF, crc >> 8])


def load(path):
    for line in open(path, encoding='utf-8'):
        parts = line.split('#')[0].split()
        if len(parts) < 2:
            continue
        addr, value = int(parts[0], 0), int(parts[1], 0) & 0xFFFF
        bank[addr] = value
        if len(parts) > 2 and parts[2] == 'move':
            moving[addr] = value
        else:
            moving.pop(addr, None)


def read(addr):
    if addr in moving:
        t = time.time() - start
        return (moving[addr] + int(1000 * math.sin(2 * t + addr))) & 0xFFFF
    return bank[addr]


def wave(code, n):
    return (100 + code % 97 * 10) * math.sin(2 * math.pi * n / (20 + code % 50))


PACK = {0: '<f', 1: '<i', 2: '<I', 3: '<d', 4: '<q', 5: '<Q'}


def sample_bytes(code, n):
    kind, v = code >> 12, wave(code, n)
    if kind in (6, 7, 8):
        return struct.pack('<i', int(v * 2 ** {6: 16, 7: 24, 8: 20}[kind]))
    fmt = PACK.get(kind, '<f')
    return struct.pack(fmt, v if fmt in ('<f', '<d') else abs(round(v)) if fmt in ('<I', '<Q') else round(v))


def fill_samples():
    channels = [bank[0x0800 + i] for i in range(16) if bank[0x0800 + i]]
    record = sum(len(sample_bytes(c, 0)) for c in channels)
    count = min(bank[0x0812], 16384 // record) if record else 0
    data = b''.join(sample_bytes(c, n) for n in range(count) for c in channels)
    for i in range(len(data) // 2):
        bank[0x4000 + i] = data[2 * i] | data[2 * i + 1] << 8
    bank[0x1401], bank[0x1402], bank[0x1400] = len(data), len(channels), 3


def write(addr, value):
    bank[addr] = value
    moving.pop(addr, None)
    print(f'write 0x{addr:04X} = 0x{value:04X} ({value})', flush=True)
    if addr == 0x2104 and value == 1:
        bank[0x1400] = 2
    elif addr == 0x2103 and value == 1:
        fill_samples()
    elif addr == 0x2004 and value == 1:
        for a in (0x1100, 0x1101, 0x110A, 0x110B, 0x110C, 0x110D, 0x110E):
            bank[a] = 0
            moving.pop(a, None)
        bank[0x2004] = 0


def handle(frame):
    func, addr, arg = frame[1], frame[2] << 8 | frame[3], frame[4] << 8 | frame[5]
    if func == 3:
        body = bytes([frame[0], 3, arg * 2]) + b''.join(struct.pack('>H', read((addr + i) & 0xFFFF)) for i in range(arg))
        return body + crc16(body)
    write(addr, arg)
    return frame


def main():
    load(sys.argv[2])
    fd = os.open(sys.argv[1], os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    buf = b''
    while True:
        select.select([fd], [], [])
        buf += os.read(fd, 4096)
        while len(buf) >= 8:
            frame = buf[:8]
            if frame[0] == (bank[0x0700] or 1) and frame[1] in (3, 6) and crc16(frame[:6]) == frame[6:8] and not (frame[1] == 3 and not 0 < (frame[4] << 8 | frame[5]) <= 125):
                os.write(fd, handle(frame))
                termios.tcdrain(fd)
                buf = buf[8:]
            else:
                buf = buf[1:]


if __name__ == '__main__':
    main()
