#!/usr/bin/env python3
"""Stand-in for the cover/lamp units on their serial ports.

Opens a pseudo-terminal per unit, links it as COMn in the working folder and answers the
unit's protocol there with real state: the cover takes a moment to move, the lamp keeps its
brightness, the motor options hold. Each unit is given as PORT:PRODUCT:SERIAL:FIRMWARE, e.g.
    python3 device.py COM3:99:123456:203 COM4:19:654321:201
It runs until it is stopped, and removes its links then.
"""
import os
import select
import signal
import sys
import time
import tty

MOVE_SECONDS = 1.5


class Unit:
    def __init__(self, spec):
        self.port, product, self.serial, self.firmware = spec.split(":")
        self.product = int(product)
        self.has_cover = self.product in (98, 99)
        self.has_lamp = self.product != 98
        self.cover = 1 if self.has_cover else 0  # 0 neither, 1 closed, 2 open
        self.target = None
        self.moving_until = 0.0
        self.lamp = 0
        self.brightness = 128
        self.options = "000"
        self.master, slave = os.openpty()
        tty.setraw(slave)
        self.slave_name = os.ttyname(slave)
        # The unit keeps its own end open, so that a client closing the port is no hang-up.
        self.keep = slave
        if os.path.lexists(self.port):
            os.remove(self.port)
        os.symlink(self.slave_name, self.port)
        self.pending = b""

    def settle(self):
        if self.target is not None and time.time() >= self.moving_until:
            self.cover, self.target = self.target, None

    def move(self, target):
        if self.has_cover:
            self.settle()
            self.target = target
            self.moving_until = time.time() + MOVE_SECONDS

    def answer(self, frame):
        """Returns the reply to one command frame such as '>S000', or None for no reply."""
        if len(frame) != 5 or frame[0] != ">":
            return None
        letter, value = frame[1], frame[2:]
        self.settle()
        data = "000"
        if letter == "P":
            pass
        elif letter == "O":
            self.move(2)
        elif letter == "C":
            self.move(1)
        elif letter == "H":
            if self.target is not None:
                self.target = None
                self.cover = 0
        elif letter == "L":
            self.lamp = 1 if self.has_lamp else 0
        elif letter == "D":
            self.lamp = 0
        elif letter == "B":
            if not value.isdigit():
                return None
            if self.has_lamp:
                self.brightness = min(int(value), 255)
            data = "%03d" % self.brightness
        elif letter == "J":
            data = "%03d" % self.brightness
        elif letter == "S":
            data = "%d%d%d" % (self.target is not None, self.lamp, self.cover)
        elif letter == "V":
            data = self.firmware
        elif letter == "N":
            data = self.serial
        elif letter == "G":
            data = self.options
        elif letter == "T":
            self.options = "0" + value[1:]
            data = self.options
        else:
            return None
        return "*%s%02d%s\n" % (letter, self.product, data)

    def feed(self, chunk):
        self.pending += chunk
        while b"\r" in self.pending:
            line, self.pending = self.pending.split(b"\r", 1)
            reply = self.answer(line.decode("ascii", "replace").strip())
            if reply:
                os.write(self.master, reply.encode("ascii"))


def main(specs):
    units = [Unit(s) for s in specs]

    def stop(*_):
        for u in units:
            if os.path.islink(u.port):
                os.remove(u.port)
        sys.exit(0)

    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print("serving " + ", ".join("%s (%d)" % (u.port, u.product) for u in units), flush=True)
    by_fd = {u.master: u for u in units}
    while True:
        ready, _, _ = select.select(list(by_fd), [], [], 0.5)
        for fd in ready:
            by_fd[fd].feed(os.read(fd, 256))


if __name__ == "__main__":
    if len(sys.argv) < 2:
        sys.exit(__doc__)
    main(sys.argv[1:])
